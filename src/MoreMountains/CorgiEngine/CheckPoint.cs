/*
 * Marks a point in a level that the player passes through. An ordinary point saves its index for
 * the current level and plays a sound. A point flagged EndMap raises the level-win event instead.
 * In both cases the collider is disabled, so each point fires only once.
 */
namespace MoreMountains.CorgiEngine
{
	using UnityEngine;
	using System.Collections;
	using MoreMountains.Tools;
	using PathologicalGames;

	public class CheckPoint : MonoBehaviour
	{
		public bool EndMap = false;
		public AudioClip soundfx;
		public int IndexCheckPoint;
		Collider2D box;

		void Awake()
		{
			box = GetComponent<Collider2D>();
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			// Only Player-tagged colliders react, and the EndMap flag chooses between saving
			// progress and ending the level.
			if (other.gameObject.tag.Equals("Player") && !EndMap)
			{
				box.enabled = false;
				// The key ends with the level index, so each level keeps its own last checkpoint;
				// for example, level 5 writes IndexCheckPoint5.
				PlayerPrefs.SetInt("IndexCheckPoint" + LevelManager.Instance.IndexLevel, IndexCheckPoint);
                SoundManager2.Instance.PlaySound(soundfx, transform.position);
                // The tutorial shows once across all levels, because the IsShowTutCheckPoint flag
                // is set right after the coroutine starts; index 0 triggers neither it nor the
                // pass effect.
                if (IndexCheckPoint >= 1 && PlayerPrefs.GetInt("IsShowTutCheckPoint") == 0 && !EndMap)
                {
                    StartCoroutine(ShowTutCheckPoint());
                    PlayerPrefs.SetInt("IsShowTutCheckPoint", 1);
                }
                if (IndexCheckPoint > 0)
                {
                    PoolManager.Pools["Effect"].Spawn("PassCheckPoint", transform.position + new Vector3(0f, 1.1f, 0f), transform.rotation);
                }
			}
			else if (other.gameObject.tag.Equals("Player") && EndMap)
			{
				box.enabled = false;
				this.PostEvent(EventID.OnLevelWin);
			}
		}

        IEnumerator ShowTutCheckPoint()
        {
            RectTransform tutorial = GameObject.Find("SavePointTut").transform.GetComponent<RectTransform>();
            // Slows the game to a tenth while the panel sits on screen; the wait is measured in
            // scaled time and lasts about fifteen frames, then speed returns and the panel moves
            // 1000 units up.
            Time.timeScale = 0.1f;            
            tutorial.anchoredPosition = Vector2.zero;
            yield return new WaitForSeconds(Time.deltaTime * 15);
            Time.timeScale = 1f;            
            tutorial.anchoredPosition = new Vector2(0, 1000);
        }

		public virtual void SpawnPlayer(CharacterBehavior player)
		{
            // The player respawns two units above the checkpoint.
            player.RespawnAt(transform.position + new Vector3(0f, 2f, 0f));
		}
	}
}
