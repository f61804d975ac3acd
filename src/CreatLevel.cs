/*
 * Builds and saves level layouts in a Unity scene from JSON text. LoadFile destroys every known
 * enemy, trap and item object in the scene. It then instantiates the prefabs listed in the enemy
 * config for the current type and in the item config, parents them under this object and collects
 * them in listdata. SaveFile works the other way: it finds the scene's objects by component type,
 * sorts them along x or y and serialises them by name into enemyData and itemData, writes the two
 * files, then destroys the scene objects again. The JSON keys written by the SetJsonData helpers
 * are the ones the load methods parse, so the two sides must change together.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using LitJson;
using System.IO;
public class CreatLevel : MonoBehaviour {

	/// <summary>
	/// Selects which enemy config and prefab array LoadFile uses and which scene components
	/// SaveFile collects; items are handled the same way for all three types.
	/// </summary>
	public LevelType type;
	/// <summary>
	/// Filled by SaveFile with the item objects found in the scene, then ordered along the level
	/// axis before serialising; ClearInspector empties it.
	/// </summary>
	public List<GameObject> listdata_items;
	/// <summary>
	/// Counterpart of listdata_items for the enemies and traps of the current type.
	/// </summary>
	public List<GameObject> listdata_enemy;
	/// <summary>
	/// Suffix for the output file names: with "3" a save writes Enemy3.txt and Item3.txt.
	/// </summary>
	public string LevelConfig;
	/// <summary>
	/// Enemy config read for Default levels; a null asset makes its loader return without spawning
	/// anything.
	/// </summary>
	public TextAsset LevelConfigEnemyDefault;
	public TextAsset LevelConfigEnemySwim;
	public TextAsset LevelConfigEnemyFly;
	/// <summary>
	/// Item config read for every level type.
	/// </summary>
	public TextAsset LevelConfigItem;
	/// <summary>
	/// Objects spawned by LoadFile, enemies added first and items after.
	/// </summary>
	public List<GameObject> listdata;
	/// <summary>
	/// Indexed by the config's 1-based "type": type 1 spawns enemies[0] and type 13 spawns
	/// enemies[12].
	/// </summary>
	public GameObject[] enemies;
	/// <summary>
	/// Chosen by name in LoadConfigSwim: Fish1, Fish2, Fish4, Fish5, TrapOcsen, TrapBullet2 and
	/// TrapBullet3 use slots 0 to 6.
	/// </summary>
	public GameObject[] enemiesSwim;
	/// <summary>
	/// Balloon, Electric, Pig and BlueBird use slots 0 to 3.
	/// </summary>
	public GameObject[] enemiesFly;
	/// <summary>
	/// Mushroom1 to Mushroom4 use slots 0 to 3, then BinhBonus 4, Gift 5, ItemBulletPlayer 6,
	/// ShieldItem 7, Magnet 8 and Shoe 9.
	/// </summary>
	public GameObject[] items;
	/// <summary>
	/// When false, lists are ordered by x; when true, by y.
	/// </summary>
	public bool IsLevelPortrait;
	/// <summary>
	/// Accumulator that the enemy SetJsonData helpers append entries to while a save is running.
	/// </summary>
	JsonData enemyData;
	/// <summary>
	/// Item accumulator, filled only by SetJsonDataItem.
	/// </summary>
	JsonData itemData;

	public enum LevelType
	{
		Default,
		Swim,
		Fly
	}
	void Start () {
	}
	void Update () {
	}
	/// <summary>
	/// Existing level objects are destroyed first, so loading twice does not stack duplicates.
	/// Enemies are spawned before items, and the sort inside LoadConfigItem then orders both groups
	/// together.
	/// </summary>
	public void LoadFile()
	{
		listdata.Clear ();
		ClearInspector();
		if (type == LevelType.Default) {
			LoadConfigEnemyDefault();
			LoadConfigItem();
		} else if (type == LevelType.Swim) {
			LoadConfigSwim();
			LoadConfigItem();
		} else if (type == LevelType.Fly) {
			LoadConfigFly();
			LoadConfigItem();
		}
	}
	void LoadConfigEnemyDefault()
	{
		// A missing asset is not an error: the loader returns, and LoadFile still goes on to load
		// the items.
		if (LevelConfigEnemyDefault == null) {
			return;
		}
		// The config must be a JSON array of objects. Every entry needs name, type, pos_x, pos_y
		// and isKey, because all five are read before the name is checked.
		JsonData data = JsonMapper.ToObject(LevelConfigEnemyDefault.text);
		for(int i = 0; i < data.Count; i++){
			string name = data[i]["name"].ToString();
			// A type of 0, or one above enemies.Length, indexes outside the prefab array.
			int type = int.Parse(data[i]["type"].ToString());
			float x = float.Parse(data[i]["pos_x"].ToString());
			float y = float.Parse(data[i]["pos_y"].ToString());
			bool isKey = bool.Parse(data[i]["isKey"].ToString());

			// The prefab is instantiated whatever the name is. Only "Enemy" and "Skeleton" get the
			// key flag set, so any other name spawns with its prefab's default.
			GameObject g = (GameObject)Instantiate(enemies[type - 1], new Vector3(x, y, 0), Quaternion.identity);
			if (name == "Enemy") {
				EnemyAINew enemie = g.GetComponent<EnemyAINew> ();
				enemie.IsContainKey = isKey;
			}else if(name == "Skeleton")
			{
				SkeletonEnemy skeleton = g.GetComponent<SkeletonEnemy> ();
				skeleton.IsContainKey = isKey;
			}
			// The world position is set at instantiation and then the object is parented, which
			// groups all spawned objects under this one in the hierarchy.
			g.transform.parent = this.transform;
			listdata.Add (g);
		}
	}
	void LoadConfigItem()
	{
		if (LevelConfigItem == null) {
			return;
		}
		JsonData data = JsonMapper.ToObject(LevelConfigItem.text);
		// Items are matched by exact name; an unknown name spawns nothing.
		for(int i = 0; i < data.Count; i++){
			string name = data[i]["name"].ToString();
			float x = float.Parse(data[i]["pos_x"].ToString());
			float y = float.Parse(data[i]["pos_y"].ToString());
			if (name == "BinhBonus")
			{
				GameObject g = (GameObject)Instantiate(items[4], new Vector3(x, y, 0), Quaternion.identity);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			else if(name == "Gift")
			{
				GameObject g = (GameObject)Instantiate(items[5], new Vector3(x, y, 0), Quaternion.identity);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			else if(name == "ItemBulletPlayer")
			{
				GameObject g = (GameObject)Instantiate(items[6], new Vector3(x, y, 0), Quaternion.identity);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			else if(name == "ShieldItem")
			{
				GameObject g = (GameObject)Instantiate(items[7], new Vector3(x, y, 0), Quaternion.identity);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			else if(name == "Mushroom1")
			{
				GameObject g = (GameObject)Instantiate(items[0], new Vector3(x, y, 0), Quaternion.identity);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			else if(name == "Mushroom2")
			{
				GameObject g = (GameObject)Instantiate(items[1], new Vector3(x, y, 0), Quaternion.identity);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			else if(name == "Mushroom3")
			{
				GameObject g = (GameObject)Instantiate(items[2], new Vector3(x, y, 0), Quaternion.identity);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			else if(name == "Mushroom4")
			{
				GameObject g = (GameObject)Instantiate(items[3], new Vector3(x, y, 0), Quaternion.identity);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			else if(name == "Magnet")
			{
				GameObject g = (GameObject)Instantiate(items[8], new Vector3(x, y, 0), Quaternion.identity);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			else if(name == "Shoe")
			{
				GameObject g = (GameObject)Instantiate(items[9], new Vector3(x, y, 0), Quaternion.identity);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			// The whole listdata, including enemies added earlier, is re-sorted after each entry,
			// so it is ordered along the level axis once the loop ends. If the item asset is null
			// or empty, the list keeps spawn order. OrderBy is stable, so objects at the same
			// coordinate keep their spawn order.
			if(!IsLevelPortrait)
				listdata = listdata.OrderBy(t => t.transform.position.x).ToList();
			else
				listdata = listdata.OrderBy(t => t.transform.position.y).ToList();
			
		}
	}
	void LoadConfigSwim()
	{
		if (LevelConfigEnemySwim == null) {
			return;
		}
		// Every swim entry needs name, scalesize, pos_x, pos_y and targetmove, even for kinds that
		// ignore some of them.
		JsonData data = JsonMapper.ToObject(LevelConfigEnemySwim.text);
		for(int i = 0; i < data.Count; i++){
			string name = data[i]["name"].ToString();
			float scalesize = float.Parse(data[i]["scalesize"].ToString());
			float x = float.Parse(data[i]["pos_x"].ToString());
			float y = float.Parse(data[i]["pos_y"].ToString());
			float targetmove = float.Parse(data[i]["targetmove"].ToString());
			// Each kind receives only what its Init takes: Fish1 and Fish5 get targetmove and
			// scalesize, Fish2 only targetmove, TrapBullet2 and TrapBullet3 only scalesize, and
			// Fish4 and TrapOcsen only the position. The ifs are separate, but the names differ,
			// so at most one matches per entry.
			if(name == "Fish1"){
				GameObject g = (GameObject)Instantiate(enemiesSwim[0], new Vector3(x, y, 0), Quaternion.identity);
				Fish1 fish = g.GetComponent<Fish1>();
				fish.Init(new Vector3(x, y, 0), targetmove, scalesize);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			if(name == "Fish2"){
				GameObject g = (GameObject)Instantiate(enemiesSwim[1], new Vector3(x, y, 0), Quaternion.identity);
				Fish2 fish = g.GetComponent<Fish2>();
				fish.Init(new Vector3(x, y, 0), targetmove);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			if(name == "Fish4"){
				GameObject g = (GameObject)Instantiate(enemiesSwim[2], new Vector3(x, y, 0), Quaternion.identity);
				Fish4 fish = g.GetComponent<Fish4>();
				fish.Init(new Vector3(x, y, 0));
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			if(name == "Fish5"){
				GameObject g = (GameObject)Instantiate(enemiesSwim[3], new Vector3(x, y, 0), Quaternion.identity);
				Fish5 fish = g.GetComponent<Fish5>();
				fish.Init(new Vector3(x, y, 0), targetmove, scalesize);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			if(name == "TrapOcsen")
			{
				GameObject g = (GameObject)Instantiate(enemiesSwim[4], new Vector3(x, y, 0), Quaternion.identity);
				TrapOcsen trap = g.GetComponent<TrapOcsen>();
				trap.Init(new Vector3(x, y, 0));
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			if(name == "TrapBullet2")
			{
				GameObject g = (GameObject)Instantiate(enemiesSwim[5], new Vector3(x, y, 0), Quaternion.identity);
				TrapBullet2 trap = g.GetComponent<TrapBullet2>();
				trap.Init(new Vector3(x, y, 0), scalesize);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			if(name == "TrapBullet3")
			{
				GameObject g = (GameObject)Instantiate(enemiesSwim[6], new Vector3(x, y, 0), Quaternion.identity);
				TrapBullet3 trap = g.GetComponent<TrapBullet3>();
				trap.Init(new Vector3(x, y, 0), scalesize);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
		}

	}
	void LoadConfigFly()
	{
		if (LevelConfigEnemyFly == null) {
			return;
		}
		// Fly entries need name, pos_x, pos_y and rotate_z, even though only Electric uses the
		// rotation.
		JsonData data = JsonMapper.ToObject(LevelConfigEnemyFly.text);
		for(int i = 0; i < data.Count; i++){
			string name = data[i]["name"].ToString();
			float x = float.Parse(data[i]["pos_x"].ToString());
			float y = float.Parse(data[i]["pos_y"].ToString());
			float rotate_z = float.Parse(data[i]["rotate_z"].ToString());
				
			if(name == "Balloon")
			{ 
				GameObject g = (GameObject)Instantiate(enemiesFly[0], new Vector3(x, y, 0), Quaternion.identity);
				Ballloon trap = g.GetComponent<Ballloon>();
				trap.Init(new Vector3(x, y, 0));
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			if(name == "Electric")
			{ 
				// rotate_z is applied to the spawned rotation and also passed to Init; for
				// example, rotate_z 90 spawns the trap turned a quarter turn about z.
				GameObject g = (GameObject)Instantiate(enemiesFly[1], new Vector3(x, y, 0), Quaternion.Euler(0, 0, rotate_z));
				Trap_electric trap = g.GetComponent<Trap_electric>();
				trap.Init(new Vector3(x, y, 0), rotate_z);
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			if(name == "Pig")
			{ 
				GameObject g = (GameObject)Instantiate(enemiesFly[2], new Vector3(x, y, 0), Quaternion.Euler(0, 0, 0));
				Pig trap = g.GetComponent<Pig>();
				trap.Init(new Vector3(x, y, 0));
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
			if(name == "BlueBird")
			{ 
				GameObject g = (GameObject)Instantiate(enemiesFly[3], new Vector3(x, y, 0), Quaternion.Euler(0, 0, 0));
				BlueBird trap = g.GetComponent<BlueBird>();
				trap.Init(new Vector3(x, y, 0));
				g.transform.parent = this.transform;
				listdata.Add (g);
			}
		}
			
	}
	/// <summary>
	/// The steps run in a fixed order: clear, collect from the scene, sort, serialise.
	/// CreatJsonData ends with ClearInspector, so after a save the scene no longer holds the level
	/// objects and both lists are empty again.
	/// </summary>
	public void SaveFile()
	{
		listdata_enemy.Clear ();
		listdata_items.Clear ();
		if (type == LevelType.Default) {
			CreatListDataEnemyLevelDefault();
		} else if (type == LevelType.Swim) {
			CreatListDataEnemyLevelSwim();
		} else if (type == LevelType.Fly) {
			CreatListDataEnemyLevelFly();
		}
		CreatListDataItem();
		// Sorting fixes the order of entries in the written arrays; enemies at x 12, 3 and 7 are
		// written as 3, 7, 12.
		if(!IsLevelPortrait){
			listdata_enemy = listdata_enemy.OrderBy(t => t.transform.position.x).ToList();
			listdata_items = listdata_items.OrderBy(t => t.transform.position.x).ToList();
		}else{
			listdata_enemy = listdata_enemy.OrderBy(t => t.transform.position.y).ToList();
			listdata_items = listdata_items.OrderBy(t => t.transform.position.y).ToList();
		}
		CreatJsonData ();
	}
	/// <summary>
	/// Objects are found by component rather than by name, so only objects carrying EnemyAINew or
	/// SkeletonEnemy are saved for a Default level.
	/// </summary>
	void CreatListDataEnemyLevelDefault()
	{
		EnemyAINew[] enemy = FindObjectsOfType<EnemyAINew>();
		for(int i = 0; i<enemy.Length; i++)
		{
			listdata_enemy.Add(enemy[i].gameObject);
		}
		SkeletonEnemy[] skeleton= FindObjectsOfType<SkeletonEnemy>();
		for(int i = 0; i<skeleton.Length; i++)
		{
			listdata_enemy.Add(skeleton[i].gameObject);
		}
	}
	/// <summary>
	/// Only objects carrying one of these seven components are collected for a Swim level.
	/// </summary>
	void CreatListDataEnemyLevelSwim()
	{
		Fish1[] fish1 = FindObjectsOfType<Fish1>();
		Fish2[] fish2 = FindObjectsOfType<Fish2>();
		Fish4[] fish4 = FindObjectsOfType<Fish4>();
		Fish5[] fish5 = FindObjectsOfType<Fish5>();
		TrapOcsen[] trapocsen = FindObjectsOfType<TrapOcsen>();
		TrapBullet2[] trapbullet2 = FindObjectsOfType<TrapBullet2>();
		TrapBullet3[] trapbullet3 = FindObjectsOfType<TrapBullet3>();
		for(int i = 0; i<fish1.Length; i++)
		{
			listdata_enemy.Add(fish1[i].gameObject);
		}
		for(int i = 0; i<fish2.Length; i++)
		{
			listdata_enemy.Add(fish2[i].gameObject);
		}
		for(int i = 0; i<fish4.Length; i++)
		{
			listdata_enemy.Add(fish4[i].gameObject);
		}
		for(int i = 0; i<fish5.Length; i++)
		{
			listdata_enemy.Add(fish5[i].gameObject);
		}
		for(int i = 0; i<trapocsen.Length; i++)
		{
			listdata_enemy.Add(trapocsen[i].gameObject);
		}
		for(int i = 0; i<trapbullet2.Length; i++)
		{
			listdata_enemy.Add(trapbullet2[i].gameObject);
		}
		for(int i = 0; i<trapbullet3.Length; i++)
		{
			listdata_enemy.Add(trapbullet3[i].gameObject);
		}
	}
	/// <summary>
	/// Only objects carrying one of these four components are collected for a Fly level.
	/// </summary>
	void CreatListDataEnemyLevelFly()
	{
		Pig[] pig = FindObjectsOfType<Pig>();
		Trap_electric[] trapelectric = FindObjectsOfType<Trap_electric>();
		Ballloon[] trapballoon = FindObjectsOfType<Ballloon>();
		BlueBird[] trapbird = FindObjectsOfType<BlueBird>();
		for(int i = 0; i<pig.Length; i++)
		{
			listdata_enemy.Add(pig[i].gameObject);
		}
		for(int i = 0; i<trapelectric.Length; i++)
		{
			listdata_enemy.Add(trapelectric[i].gameObject);
		}
		for(int i = 0; i<trapballoon.Length; i++)
		{
			listdata_enemy.Add(trapballoon[i].gameObject);
		}
		for(int i = 0; i<trapbird.Length; i++)
		{
			listdata_enemy.Add(trapbird[i].gameObject);
		}
	}
	/// <summary>
	/// Only objects with one of these six components reach listdata_items. The JSON step then takes
	/// the saved name from the object's name, so a collected object whose name matches none of the
	/// item names is left out of the file.
	/// </summary>
	void CreatListDataItem()
	{
		BinhBonus[] binhbonus = FindObjectsOfType<BinhBonus>();
		Gift[] Gift = FindObjectsOfType<Gift>();
		HealthItem[] HealthItem = FindObjectsOfType<HealthItem>();
		BulletItem[] BulletItem = FindObjectsOfType<BulletItem>();
		ShieldItem[] ShieldItem = FindObjectsOfType<ShieldItem>();
		ItemBonus[] mushroom = FindObjectsOfType<ItemBonus>();
		// Mushroom objects are found through their ItemBonus component and added first; the later
		// sort reorders everything anyway.
		for(int i = 0; i<mushroom.Length; i++)
		{
			listdata_items.Add(mushroom[i].gameObject);
		}
		for(int i = 0; i<binhbonus.Length; i++)
		{
			listdata_items.Add(binhbonus[i].gameObject);
		}
		for(int i = 0; i<Gift.Length; i++)
		{
			listdata_items.Add(Gift[i].gameObject);
		}
		for(int i = 0; i<HealthItem.Length; i++)
		{
			listdata_items.Add(HealthItem[i].gameObject);
		}
		for(int i = 0; i<BulletItem.Length; i++)
		{
			listdata_items.Add(BulletItem[i].gameObject);
		}
		for(int i = 0; i<ShieldItem.Length; i++)
		{
			listdata_items.Add(ShieldItem[i].gameObject);
		}
	}
	void CreatJsonData()
	{
		// The enemy file is written before the item file, and ClearInspector runs only after both
		// are written.
		if (type == LevelType.Default) {
			CreatJsonDataLevelDefault();
		} else if (type == LevelType.Swim) {
			CreatJsonDataLevelSwim();
		} else if (type == LevelType.Fly) {
			CreatJsonDataLevelFly();
		}
		CreatJsonDataItem();
		ClearInspector ();
	}
	void CreatJsonDataLevelDefault()
	{
		// enemyData is shared with the SetJsonData helpers, which append to it, so it must be reset to
		// an empty array before each write.
		enemyData = JsonMapper.ToObject("[]");
		for (int i = 0; i < listdata_enemy.Count; i++) {
			GameObject obj = listdata_enemy [i];
			JsonData data = new JsonData ();
			// Matching is by substring of the GameObject name, so spawned copies carrying Unity's
			// "(Clone)" suffix still match.
			if (obj.name.Contains ("Enemy")) {
				EnemyAINew enemy = obj.GetComponent<EnemyAINew> ();
				// EnemyAINew supplies its own type value, which LoadConfigEnemyDefault later uses
				// as the 1-based prefab slot.
				SetJsonDataEnemy (data, "Enemy", enemy.type, enemy.IsContainKey, obj.transform.position.x, obj.transform.position.y);
			}
			if (obj.name.Contains ("Skeleton")) {
				SkeletonEnemy skeleton = obj.GetComponent<SkeletonEnemy> ();
				// Skeleton is always written as type 13, which loads from enemies[12].
				SetJsonDataEnemy (data, "Skeleton", 13, skeleton.IsContainKey, obj.transform.position.x, obj.transform.position.y);
			}
		}
		WriteJson ("Enemy" + LevelConfig, enemyData);
	}
	void CreatJsonDataLevelSwim()
	{
		enemyData = JsonMapper.ToObject("[]");
		for (int i = 0; i < listdata_enemy.Count; i++) {
			GameObject obj = listdata_enemy [i];
			JsonData data = new JsonData ();
			if (obj.name.Contains ("Fish1")) {
				Fish1 fish = obj.GetComponent<Fish1> ();
				// targetmove comes from TargetX for Fish1 and Fish5 but from TargetY for Fish2.
				// Fish4 and TrapOcsen write 0.
				SetJsonDataSwim (data, "Fish1", fish.transform.localScale.x, obj.transform.position.x, obj.transform.position.y, fish.TargetX);
			} else if (obj.name.Contains ("Fish2")) {
				Fish2 fish = obj.GetComponent<Fish2> ();
				SetJsonDataSwim (data, "Fish2", fish.transform.localScale.x, obj.transform.position.x, obj.transform.position.y, fish.TargetY);
			} else if (obj.name.Contains ("Fish4")) {
				Fish4 fish = obj.GetComponent<Fish4> ();
				SetJsonDataSwim (data, "Fish4", fish.transform.localScale.x, obj.transform.position.x, obj.transform.position.y, 0);
			} else if (obj.name.Contains ("Fish5")) {
				Fish5 fish = obj.GetComponent<Fish5> ();
				SetJsonDataSwim (data, "Fish5", fish.transform.localScale.x, obj.transform.position.x, obj.transform.position.y, fish.TargetX);
			} else if (obj.name.Contains ("TrapOcsen")) {
				TrapOcsen trap = obj.GetComponent<TrapOcsen> ();
				SetJsonDataSwim (data, "TrapOcsen", trap.transform.localScale.x, obj.transform.position.x, obj.transform.position.y, 0);
			} else if (obj.name.Contains ("TrapBullet2")) {
				TrapBullet2 trap = obj.GetComponent<TrapBullet2> ();
				// TrapBullet2 and TrapBullet3 save their y scale as scalesize, while the other
				// swim kinds save their x scale.
				SetJsonDataSwim (data, "TrapBullet2", trap.transform.localScale.y, obj.transform.position.x, obj.transform.position.y, 0);
			} else if (obj.name.Contains ("TrapBullet3")) {
				TrapBullet3 trap = obj.GetComponent<TrapBullet3> ();
				SetJsonDataSwim (data, "TrapBullet3", trap.transform.localScale.y, obj.transform.position.x, obj.transform.position.y, 0);
			}
		}
		WriteJson ("Enemy" + LevelConfig, enemyData);
	}
	void CreatJsonDataLevelFly()
	{
		enemyData = JsonMapper.ToObject("[]");
		for(int i = 0; i < listdata_enemy.Count; i++){
			GameObject obj = listdata_enemy[i];
			JsonData data = new JsonData();
			if(obj.name.Contains("Pig")){
				Pig trap = obj.GetComponent<Pig>();
				SetJsonDataFly(data, "Pig", trap.transform.position.x, trap.transform.position.y, 0);
			}
			else if(obj.name.Contains("Balloon")){
				Ballloon trap = obj.GetComponent<Ballloon>();
				SetJsonDataFly(data, "Balloon", trap.transform.position.x, trap.transform.position.y, 0);
			}
			else if(obj.name.Contains("Electric")){
				Trap_electric trap = obj.GetComponent<Trap_electric>();
				// eulerAngles.z is reported in the 0 to 360 range, so an Electric loaded with
				// rotate_z -90 is saved back as 270, which spawns at the same orientation.
				SetJsonDataFly(data, "Electric", trap.transform.position.x, trap.transform.position.y, trap.transform.rotation.eulerAngles.z);
			}
			else if(obj.name.Contains("BlueBird")){
				BlueBird trap = obj.GetComponent<BlueBird>();
				SetJsonDataFly(data, "BlueBird", trap.transform.position.x, trap.transform.position.y, 0);
			}
		}
		WriteJson ("Enemy" + LevelConfig, enemyData);
	}
	void CreatJsonDataItem()
	{
		// itemData holds items only; it is reset here for the same reason enemyData is reset before
		// enemies.
		itemData = JsonMapper.ToObject("[]");
		for (int i = 0; i < listdata_items.Count; i++) {
			GameObject obj = listdata_items [i];
			JsonData data = new JsonData ();
			// In this else-if chain the first matching name wins.
			if (obj.name.Contains ("BinhBonus")) {
				SetJsonDataItem (data, "BinhBonus", obj.transform.position.x, obj.transform.position.y);
			} else if (obj.name.Contains ("Gift")) {
				SetJsonDataItem (data, "Gift", obj.transform.position.x, obj.transform.position.y);
			} else if (obj.name.Contains ("ItemBulletPlayer")) {
				SetJsonDataItem (data, "ItemBulletPlayer", obj.transform.position.x, obj.transform.position.y);
			} else if (obj.name.Contains ("ShieldItem")) {
				SetJsonDataItem (data, "ShieldItem", obj.transform.position.x, obj.transform.position.y);
			} else if (obj.name.Contains ("Mushroom1")) {
				SetJsonDataItem (data, "Mushroom1", obj.transform.position.x, obj.transform.position.y);
			} else if (obj.name.Contains ("Mushroom2")) {
				SetJsonDataItem (data, "Mushroom2", obj.transform.position.x, obj.transform.position.y);
			}else if (obj.name.Contains ("Mushroom3")) {
				SetJsonDataItem (data, "Mushroom3", obj.transform.position.x, obj.transform.position.y);
			} else if (obj.name.Contains ("Mushroom4")) {
				SetJsonDataItem (data, "Mushroom4", obj.transform.position.x, obj.transform.position.y);
			} else if (obj.name.Contains ("Magnet")) {
				SetJsonDataItem (data, "Magnet", obj.transform.position.x, obj.transform.position.y);
			} else if (obj.name.Contains ("Shoe")) {
				SetJsonDataItem (data, "Shoe", obj.transform.position.x, obj.transform.position.y);
			}
		}
		WriteJson ("Item" + LevelConfig, itemData);
	}
	/// <summary>
	/// All lookups run before any destruction, then each found GameObject is destroyed with
	/// DestroyImmediate, which takes effect at once and also works outside play mode. listdata is
	/// not cleared here; LoadFile clears it before calling this.
	/// </summary>
	public void ClearInspector()
	{
		listdata_enemy.Clear ();
		listdata_items.Clear ();
		EnemyAINew[] enemy = FindObjectsOfType<EnemyAINew>();
		BinhBonus[] binhbonus = FindObjectsOfType<BinhBonus>();
		Gift[] Gift = FindObjectsOfType<Gift>();
		HealthItem[] HealthItem = FindObjectsOfType<HealthItem>();
		BulletItem[] BulletItem = FindObjectsOfType<BulletItem>();
		ShieldItem[] ShieldItem = FindObjectsOfType<ShieldItem>();
		ItemBonus[] mushroom = FindObjectsOfType<ItemBonus>();
		Fish1[] fish1 = FindObjectsOfType<Fish1>();
		Fish2[] fish2 = FindObjectsOfType<Fish2>();
		Fish4[] fish4 = FindObjectsOfType<Fish4>();
		Fish5[] fish5 = FindObjectsOfType<Fish5>();
		TrapOcsen[] trapocsen = FindObjectsOfType<TrapOcsen>();
		TrapBullet2[] trapbullet2 = FindObjectsOfType<TrapBullet2>();
		TrapBullet3[] trapbullet3 = FindObjectsOfType<TrapBullet3>();
		Ballloon[] trapballoon = FindObjectsOfType<Ballloon>();
		Trap_electric[] trapelectric = FindObjectsOfType<Trap_electric>();
		Pig[] pig = FindObjectsOfType<Pig>();
		SkeletonEnemy [] skeleton = FindObjectsOfType<SkeletonEnemy>();
		BlueBird[] trapbird = FindObjectsOfType<BlueBird>();
		for(int i = 0; i<skeleton.Length; i++)
		{
			DestroyImmediate(skeleton[i].gameObject);
		}
		for(int i = 0; i<trapballoon.Length; i++)
		{
			DestroyImmediate(trapballoon[i].gameObject);
		}
		for(int i = 0; i<trapelectric.Length; i++)
		{
			DestroyImmediate(trapelectric[i].gameObject);
		}
		for(int i = 0; i<pig.Length; i++)
		{
			DestroyImmediate(pig[i].gameObject);
		}
		for(int i = 0; i<enemy.Length; i++)
		{
			DestroyImmediate(enemy[i].gameObject);
		}
		for(int i = 0; i<binhbonus.Length; i++)
		{
			DestroyImmediate(binhbonus[i].gameObject);
		}
		for(int i = 0; i<Gift.Length; i++)
		{
			DestroyImmediate(Gift[i].gameObject);
		}
		for(int i = 0; i<HealthItem.Length; i++)
		{
			DestroyImmediate(HealthItem[i].gameObject);
		}
		for(int i = 0; i<BulletItem.Length; i++)
		{
			DestroyImmediate(BulletItem[i].gameObject);
		}
		for(int i = 0; i<ShieldItem.Length; i++)
		{
			DestroyImmediate(ShieldItem[i].gameObject);
		}
		for(int i = 0; i<fish1.Length; i++)
		{
			DestroyImmediate(fish1[i].gameObject);
		}
		for(int i = 0; i<fish2.Length; i++)
		{
			DestroyImmediate(fish2[i].gameObject);
		}
		for(int i = 0; i<fish4.Length; i++)
		{
			DestroyImmediate(fish4[i].gameObject);
		}
		for(int i = 0; i<fish5.Length; i++)
		{
			DestroyImmediate(fish5[i].gameObject);
		}
		for(int i = 0; i<trapocsen.Length; i++)
		{
			DestroyImmediate(trapocsen[i].gameObject);
		}
		for(int i = 0; i<trapbullet2.Length; i++)
		{
			DestroyImmediate(trapbullet2[i].gameObject);
		}
		for(int i = 0; i<trapbullet3.Length; i++)
		{
			DestroyImmediate(trapbullet3[i].gameObject);
		}
		for(int i = 0; i<trapbird.Length; i++)
		{
			DestroyImmediate(trapbird[i].gameObject);
		}
		for(int i = 0; i<mushroom.Length; i++)
		{
			DestroyImmediate(mushroom[i].gameObject);
		}
	}
		void WriteJson(string fileName, JsonData data)
	{
		// Application.dataPath is the project's Assets folder in the editor, so fileName "Item3"
		// writes Assets/Resources/LevelConfigs/Item3.txt. The LevelConfigs folder must already
		// exist, because File.CreateText does not create directories.
		string filePath = Application.dataPath + "/Resources/LevelConfigs/"+ fileName + ".txt";
		// An existing file is deleted and written again in full, so it holds only the latest save.
		if (File.Exists (filePath)) {
			File.Delete (filePath);
		}
		// Loading reads the TextAsset fields rather than this path, so a saved level is read back
		// only when those fields reference the written file.
		StreamWriter writer = File.CreateText(filePath);
		writer.Write (data.ToJson());
		writer.Close ();
	}
	/// <summary>
	/// Appends to enemyData, so the caller must have reset enemyData first. Field names here must match the
	/// keys LoadConfigSwim reads.
	/// </summary>
	void SetJsonDataSwim(JsonData d, string name, float scalesize, float x, float y, float targetmove)
	{
		d["name"] = name;
		// scalesize is stored as a number and read back with float.Parse on its string form.
		d["scalesize"] = scalesize;
		d["pos_x"] = x;
		d["pos_y"] = y;
		d["targetmove"] = targetmove;
		enemyData.Add (d);
	}
	/// <summary>
	/// Appends to enemyData with the keys LoadConfigFly reads.
	/// </summary>
	void SetJsonDataFly(JsonData d, string name, float x, float y, float rotate_z)
	{
		d["name"] = name;
		d["pos_x"] = x;
		d["pos_y"] = y;
		d["rotate_z"] = rotate_z;
		enemyData.Add (d);
	}
	/// <summary>
	/// Appends to enemyData with the keys LoadConfigEnemyDefault reads; type is the 1-based prefab
	/// slot.
	/// </summary>
	void SetJsonDataEnemy(JsonData d, string name, int type, bool iskey, float x, float y)
	{
		d["name"] = name;
		// Written as an integer; on load it goes through ToString and int.Parse.
		d["type"] = type;
		// Written as a JSON boolean; on load its string form goes to bool.Parse.
		d["isKey"] = iskey;
		d["pos_x"] = x;
		d["pos_y"] = y;
		enemyData.Add (d);
	}
	/// <summary>
	/// Appends to itemData, which holds items only.
	/// </summary>
	void SetJsonDataItem(JsonData d, string name, float x, float y)
	{
		d["name"] = name;
		d["pos_x"] = x;
		d["pos_y"] = y;
		// Entries keep the order of listdata_items, which SaveFile has already sorted.
		itemData.Add (d);
	}
}
