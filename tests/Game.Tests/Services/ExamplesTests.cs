/*
 * Tests smaller game services against EngineHost. Image effects are driven by calling their
 * non-public OnRenderImage through reflection, and every Graphics blit they make is recorded in
 * EngineHost.Blits. Scene effects run for three seconds and are then checked. The inventory tests
 * equip items from a database onto attachment points and pass an item between equipment and bag
 * slots through clicks. The singleton tests check which instance survives a duplicate and a scene
 * load for each singleton base. A final test checks the popup's notification texts.
 */
using System.Reflection;
using DG.Tweening;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Services
{
    public class EffectsTests : EngineTest
    {
        // The engine calls OnRenderImage(src, dst) on the camera's scripts after rendering.
        static void Render(MonoBehaviour fx, RenderTexture src, RenderTexture dst)
        {
            // OnRenderImage is a non-public instance method, so it is found and called through
            // reflection.
            fx.GetType().GetMethod("OnRenderImage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fx, new object[] { src, dst });
        }

        [Fact]
        public void ImageEffectsBlitThroughTheirMaterials()
        {
            Material blur = new Material();
            RenderTexture src = new RenderTexture(1920, 1080, 0), dst = new RenderTexture(1920, 1080, 0);
            Render(Scene.Make<BoxBlur>("Blur", b => { b.BlurMaterial = blur; b.Iterations = 2; b.DownRes = 2; }), src, dst);
            var blits = EngineHost.Blits;
            // With Iterations 2 and DownRes 2 there are four blits. The first copies src into a
            // 480×270 buffer, a quarter of 1920×1080 per side, without a material. The second
            // reads that buffer through the blur material. The last reads the third blit's output
            // and writes dst without a material.
            Assert.Equal(4, blits.Count);
            Assert.Equal((src, 480, 270, null), (blits[0].src, blits[0].dst.width, blits[0].dst.height, blits[0].mat));
            Assert.Equal((blits[0].dst, blur), (blits[1].src, blits[1].mat));
            Assert.Equal((blits[2].dst, dst, null), (blits[3].src, blits[3].dst, blits[3].mat));
            // Every temporary texture taken during the blur has been released again.
            Assert.Equal(0, RenderTexture.TemporaryCount);

            blits.Clear();
            CustomImageEffect fx = Scene.Make<CustomImageEffect>("Fx");
            // The first render, with no EffectMaterial set, copies src to dst with a null
            // material; the second, after the material is set, uses it.
            Render(fx, src, dst);
            fx.EffectMaterial = blur;
            Render(fx, src, dst);
            Assert.Equal((src, dst, null, blur), (blits[0].src, blits[0].dst, blits[0].mat, blits[1].mat));
        }

        [Fact]
        public void SceneEffectsRun()
        {
            Material sky = new Material();
            // The starting y offset of 0.3 lets the test check that scrolling changes only x.
            sky.SetTextureOffset("_MainTex", new Vector2(0, 0.3f));
            GameObject bg = Scene.Make<OffsetScroller>("Sky", o =>
            {
                o.gameObject.AddComponent<MeshRenderer>().sharedMaterial = sky;
                o.scrollSpeed = 0.5f;
                o.sortingOrder = 3;
            }).gameObject;

            SkeletonAnimation shadow = Scene.Make<SkeletonAnimation>("Shadow");
            shadow.gameObject.AddComponent<ShadowMain>();
            Sprite[] sprites = { Scene.Sprite("a"), Scene.Sprite("b") };
            RandomSprite random = Scene.Make<RandomSprite>("Random", r => r.SpriteCollection = sprites);
            HUDFPS hud = Scene.Make<HUDFPS>("Fps", h => h.txtFPS = Scene.Ui<Text>("Text"));

            EngineHost.Run(3f);
            Assert.Equal(3, bg.GetComponent<MeshRenderer>().sortingOrder);
            Assert.Equal(0.5f, sky.GetTextureOffset("_MainTex").x, 3);
            Assert.Equal(0.3f, sky.GetTextureOffset("_MainTex").y);
            bg.SetActive(false);
            // Deactivating the scroller puts the texture offset back to its starting value.
            Assert.Equal(new Vector2(0, 0.3f), sky.GetTextureOffset("_MainTex"));
            Assert.Equal(Color.black, shadow.skeleton.GetColor());
            Assert.Contains(random.GetComponent<SpriteRenderer>().sprite, sprites);
            Assert.Equal(("FPS: 50", Color.red), (hud.txtFPS.text, hud.txtFPS.color));
            // Text is a Graphic but not an Image, so the type check passes for one and fails for
            // the other.
            Assert.True(hud.txtFPS.IsSameOrSubclassOf<Graphic>());
            Assert.False(hud.txtFPS.IsSameOrSubclassOf<Image>());
            NoErrors();
        }
    }

    public class InventoryTests : EngineTest
    {
        static InvBaseItem Sword(GameObject model = null)
        {
            // The level range 3–5 bounds the itemLevel the equipped copy may get.
            return new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5, attachment = model };
        }

        [Fact]
        public void EquipItemsEquipsKnownIdsOnceAndAttachesTheModel()
        {
            GameObject model = Scene.Prefab("SwordModel");
            GameObject hero = Scene.Obj("Hero", null, null, false);
            hero.AddComponent<InvDatabase>().items.Add(Sword(model));
            InvAttachmentPoint hand = Scene.Obj("Hand", hero.transform).AddComponent<InvAttachmentPoint>();
            hand.slot = InvBaseItem.Slot.Weapon;
            // Id 99 is not in the database, so only the sword (id 1) is equipped.
            hero.AddComponent<EquipItems>().itemIDs = new[] { 99, 1 };
            hero.SetActive(true);
            // After one frame the EquipItems component is gone, as the assertion below shows.
            EngineHost.Frame();

            InvGameItem item = hero.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon);
            Assert.Equal(1, item.id);
            Assert.InRange(item.itemLevel, 3, 5);
            Assert.Null(hero.GetComponent<EquipItems>());
            Transform child = hand.transform.GetChild(0);
            Assert.Equal(("SwordModel(Clone)", Vector3.zero), (child.name, child.localPosition));
            // Attaching the model already attached returns the existing child instead of making
            // another copy.
            Assert.Same(child.gameObject, hand.Attach(model));
            // Attach(null) returns the old child, which is gone after the next frame and leaves
            // the hand empty.
            GameObject gone = hand.Attach(null);
            EngineHost.Frame();
            Assert.True(gone == null);
            Assert.Equal(0, hand.transform.childCount);
            NoErrors();
        }

        [Fact]
        public void RandomItemAndSlotClicksSwapItems()
        {
            Scene.Make<InvDatabase>("Db").items.Add(Sword());
            InvEquipment eq = Scene.Make<InvEquipment>("Hero");
            Scene.Send(Scene.Make<EquipRandomItem>("Random", r => r.equipment = eq), "OnClick");
            InvGameItem sword = eq.GetItem(InvBaseItem.Slot.Weapon);
            Assert.Equal(0, sword.id);

            UIItemStorage bag = Scene.Make<UIItemStorage>("Bag");
            UIStorageSlot bagSlot = Scene.Make<UIStorageSlot>("BagSlot", s => { s.storage = bag; s.slot = 2; });
            UIEquipmentSlot hand = Scene.Make<UIEquipmentSlot>("Hand", s => { s.equipment = eq; s.slot = InvBaseItem.Slot.Weapon; });
            // A weapon slot with no equipment assigned.
            UIEquipmentSlot loose = Scene.Make<UIEquipmentSlot>("Loose", s => s.slot = InvBaseItem.Slot.Weapon);
            // Clicking the equipped slot takes the sword off. heldItem is static and shared by
            // every slot, and the loose slot's click leaves the sword held there.
            Scene.Send(hand, "OnClick");
            Assert.Null(eq.GetItem(InvBaseItem.Slot.Weapon));
            Scene.Send(loose, "OnClick");
            Assert.Same(sword, UIItemSlot.heldItem);
            // Clicking bag slot 2 drops the held sword into it and empties the hand.
            Scene.Send(bagSlot, "OnClick");
            Assert.Same(sword, bag.GetItem(2));
            Assert.Null(UIItemSlot.heldItem);
            Scene.Send(bagSlot, "OnClick");
            // Clicking the bag slot picks the sword up again, and clicking the hand slot puts it
            // back on the equipment.
            Scene.Send(hand, "OnClick");
            Assert.Same(sword, eq.GetItem(InvBaseItem.Slot.Weapon));
            Assert.Null(bag.GetItem(2));
        }
    }

    public class SingletonsTests : EngineTest
    {
        /// <summary>
        /// One test type for each singleton base, so each one's rules for duplicates and scene
        /// loads can be compared.
        /// </summary>
        public class Simple : Singleton<Simple> { }
        public class Kept : PersistentSingleton<Kept> { }
        public class Humble : PersistentHumbleSingleton<Humble> { }
        public class Local : Rooster.Singleton<Local> { }
        public class Global : Rooster.SingletonGame<Global> { }

        static void LoadScene()
        {
            SceneManager.LoadScene("Next");
            EngineHost.Frame();
        }

        [Fact]
        public void SingletonsKeepTheirInstance()
        {
            // Instance exists before any object is made by hand.
            Assert.NotNull(Simple.Instance);
            Simple last = Scene.Make<Simple>("Simple");
            // A Simple made later replaces the current Instance.
            Assert.Same(last, Simple.Instance);

            Kept kept = Scene.Make<Kept>("Kept");
            Kept copy = Scene.Make<Kept>("Copy");
            Global global = Global.Instance;
            Scene.Make<Global>("GlobalCopy");
            Local local = Local.Instance;
            // The object created on demand is named after its type, "Local".
            Assert.Equal("Local", local.name);
            Local placed = Scene.Make<Local>("Placed");
            Assert.Same(placed, Local.Instance);
            LoadScene();
            // After the load, every non-persistent object is gone, and so is the duplicate Kept
            // named "Copy".
            Assert.True(copy == null && local == null && placed == null && last == null);
            Assert.Same(kept, Kept.Instance);
            Assert.Same(global, Global.Instance);
            // Only one Global remains; the "GlobalCopy" made after it did not survive.
            Assert.Single(Object.FindObjectsOfType<Global>());

            Humble old = Scene.Make<Humble>("Old");
            EngineHost.Frame();
            Humble young = Scene.Make<Humble>("Young");
            EngineHost.Frame();
            // Unlike Kept, for Humble the newer object wins and the older one is destroyed, and
            // the newer one then survives the scene load.
            Assert.True(old == null);
            Assert.Same(young, Humble.Instance);
            LoadScene();
            Assert.Same(young, Humble.Instance);
        }

        [Fact]
        public void PopupNotificationMessagesAndClose()
        {
            PopupNotification popup = Scene.Make<PopupNotification>("Popup", p => p.mess = Scene.Ui<Text>("Mess"));
            popup.CheckCoin();
            Assert.Equal("Not Enough Coin", popup.mess.text);
            popup.CheckVideo();
            Assert.Equal("Not Video To Show", popup.mess.text);
            popup.CheckConnect();
            Assert.Equal("Please Check Your Connection.", popup.mess.text);
            // Close hides the popup's own object.
            popup.Close();
            Assert.False(popup.gameObject.activeSelf);
        }
    }
}
