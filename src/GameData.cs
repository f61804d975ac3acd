/*
 * Static game state backed by PlayerPrefs: coins, bullets, sound and music switches, current map
 * and level, level unlocks and stars, and per-character upgrade progress. Init must run before any
 * upgrade lookup, because it loads the three shop tables from JSON text assets under
 * Resources/ShopConfig into the static arrays. Most getters read PlayerPrefs on each call and fall
 * back to defaults for missing keys; Coin and CurrentPlayerBullet are also cached in static
 * fields. Enemy health and damage come from the current map.
 */
using LitJson;
using UnityEngine;

public static class GameData
{
	public static int CurrentPlayerHP;

	public static int CurrentPlayerBullet;



	public static int Coin;

	public static bool IsSoundOn;

	public static bool IsMusicOn;

	public static string LevelNext;

	public const int MaxLevelInOneWorld = 7;

	public const int MaxWorld = 4;

	private static int[,] NVBaseValue;

	private static int[,] NV0UpgradeValue;

	private static int[,] NV1UpgradeValue;

	private static int[,] NV2UpgradeValue;

	private static int[,] NV0UpgradePrice;

	private static int[,] NV1UpgradePrice;

	private static int[,] NV2UpgradePrice;

	public static void Init()
	{
		// Character 0 is unlocked at the start and level 1 of map 1 at the end, so a fresh save
		// has a character and a level open.
		PlayerPrefs.SetInt("UnlockCharacter0", 1);
		LoadShopData();
		GetCoin();
		LoadSoundState();
		LoadMusicState();
		UnlockLevel(1, 1);
	}


	public static int[,] GetNVUpgradeValue(int IndexCharacter)
	{
		// Indexes other than 1 and 2, including out-of-range ones, fall back to the first table.
		if (IndexCharacter == 1)
		{
			return NV1UpgradeValue;
		}
		if (IndexCharacter == 2)
		{
			return NV2UpgradeValue;
		}
		return NV0UpgradeValue;
	}

	public static int[,] GetNVUpgradePrice(int IndexCharacter)
	{
		if (IndexCharacter == 1)
		{
			return NV1UpgradePrice;
		}
		if (IndexCharacter == 2)
		{
			return NV2UpgradePrice;
		}
		return NV0UpgradePrice;
	}

	private static void LoadShopData()
	{
		// The base table is fixed at 3 characters by 8 items, so a JSON file with more than 8 rows
		// overflows it.
		NVBaseValue = new int[3, 8];
		// Resource NV1 feeds character index 0, NV2 index 1 and NV3 index 2. Each row needs
		// BaseValue, UpgradeValue1 to 5 and UpgradePrice1 to 5 as integer text, or int.Parse
		// throws.
		TextAsset textAsset = Resources.Load("ShopConfig/NV1") as TextAsset;
		JsonData jsonData = JsonMapper.ToObject(textAsset.text);
		NV0UpgradeValue = new int[jsonData.Count, 5];
		NV0UpgradePrice = new int[jsonData.Count, 5];
		for (int row = 0; row < jsonData.Count; row++)
		{
			for (int valueIndex = 1; valueIndex <= 5; valueIndex++)
			{
				NV0UpgradeValue[row, valueIndex - 1] = int.Parse(jsonData[row]["UpgradeValue" + valueIndex].ToString());
			}
			for (int priceIndex = 1; priceIndex <= 5; priceIndex++)
			{
				NV0UpgradePrice[row, priceIndex - 1] = int.Parse(jsonData[row]["UpgradePrice" + priceIndex].ToString());
			}
			NVBaseValue[0, row] = int.Parse(jsonData[row]["BaseValue"].ToString());
		}
		TextAsset textAsset2 = Resources.Load("ShopConfig/NV2") as TextAsset;
		JsonData jsonData2 = JsonMapper.ToObject(textAsset2.text);
		NV1UpgradeValue = new int[jsonData2.Count, 5];
		NV1UpgradePrice = new int[jsonData2.Count, 5];
		for (int row = 0; row < jsonData2.Count; row++)
		{
			NVBaseValue[1, row] = int.Parse(jsonData2[row]["BaseValue"].ToString());
			for (int valueIndex = 1; valueIndex <= 5; valueIndex++)
			{
				NV1UpgradeValue[row, valueIndex - 1] = int.Parse(jsonData2[row]["UpgradeValue" + valueIndex].ToString());
			}
			for (int priceIndex = 1; priceIndex <= 5; priceIndex++)
			{
				NV1UpgradePrice[row, priceIndex - 1] = int.Parse(jsonData2[row]["UpgradePrice" + priceIndex].ToString());
			}
		}
		TextAsset textAsset3 = Resources.Load("ShopConfig/NV3") as TextAsset;
		JsonData jsonData3 = JsonMapper.ToObject(textAsset3.text);
		NV2UpgradeValue = new int[jsonData3.Count, 5];
		NV2UpgradePrice = new int[jsonData3.Count, 5];
		for (int row = 0; row < jsonData3.Count; row++)
		{
			NVBaseValue[2, row] = int.Parse(jsonData3[row]["BaseValue"].ToString());
			for (int valueIndex = 1; valueIndex <= 5; valueIndex++)
			{
				NV2UpgradeValue[row, valueIndex - 1] = int.Parse(jsonData3[row]["UpgradeValue" + valueIndex].ToString());
			}
			for (int priceIndex = 1; priceIndex <= 5; priceIndex++)
			{
				NV2UpgradePrice[row, priceIndex - 1] = int.Parse(jsonData3[row]["UpgradePrice" + priceIndex].ToString());
			}
		}
	}

	public static int GetHealthEnemy()
	{
		int health = 0;
		// Maps 1 to 4 give 20, 30, 40 and 50; any other map gives 0.
		if (GetMapCurrent() == 1)
		{
			health = 20;
		}
		else if (GetMapCurrent() == 2)
		{
			health = 30;
		}
		else if (GetMapCurrent() == 3)
		{
			health = 40;
		}
		else if (GetMapCurrent() == 4)
		{
			health = 50;
		}
		return health;
	}

	public static int GetDamageEnemy()
	{
		// Same scheme: 4, 5, 10 and 15 damage for maps 1 to 4, otherwise 0.
		int result = 0;
		if (GetMapCurrent() == 1)
		{
			result = 4;
		}
		else if (GetMapCurrent() == 2)
		{
			result = 5;
		}
		else if (GetMapCurrent() == 3)
		{
			result = 10;
		}
		else if (GetMapCurrent() == 4)
		{
			result = 15;
		}
		return result;
	}

	public static void TurnOnSound()
	{
		IsSoundOn = true;
		// Stored inverted: 0 means on, so a missing key, which reads as 0, counts as on.
		PlayerPrefs.SetInt("IsSoundOn", 0);
	}

	public static void TurnOnMusic()
	{
		IsMusicOn = true;
		PlayerPrefs.SetInt("IsMusicOn", 0);
	}

	public static void TurnOffSound()
	{
		IsSoundOn = false;
		PlayerPrefs.SetInt("IsSoundOn", 1);
	}

	public static void TurnOffMusic()
	{
		IsMusicOn = false;
		PlayerPrefs.SetInt("IsMusicOn", 1);
	}

	public static void LoadSoundState()
	{
		if (PlayerPrefs.GetInt("IsSoundOn") == 0)
		{
			IsSoundOn = true;
		}
		else
		{
			IsSoundOn = false;
		}
	}

	public static void LoadMusicState()
	{
		if (PlayerPrefs.GetInt("IsMusicOn") == 0)
		{
			IsMusicOn = true;
		}
		else
		{
			IsMusicOn = false;
		}
	}

	public static int GetMapCurrent()
	{
		return PlayerPrefs.GetInt("MapCurrent", 1);
	}

	public static void SetMapCurrent(int MapIndex)
	{
		PlayerPrefs.SetInt("MapCurrent", MapIndex);
	}

	public static int GetLevelCurrent()
	{
		return PlayerPrefs.GetInt("LevelCurrent", 1);
	}

	public static void SetLevelCurrent(int levelIndex)
	{
		PlayerPrefs.SetInt("LevelCurrent", levelIndex);
	}

	public static void ClearData()
	{
		// Deletes every key, including unlocks and upgrades, so the next GetCoin returns 500
		// again.
		PlayerPrefs.DeleteAll();
	}

	public static void SaveCoin(int coin)
	{
		PlayerPrefs.SetInt("coin_data", coin);
		Coin = coin;
	}

	public static int GetCoin()
	{
		// A save without coin_data starts with 500 coins, and the value is also cached in Coin.
		Coin = PlayerPrefs.GetInt("coin_data", 500);
		return Coin;
	}

	public static void SaveTotalCoin(int coin)
	{
		PlayerPrefs.SetInt("totalcoin_data", coin);
	}

	public static int GetTotalCoin()
	{
		return PlayerPrefs.GetInt("totalcoin_data", 0);
	}

	public static int GetAmountBulletCurrent()
	{
		// Reads PlayerPrefs only, with a default of 10, and does not update CurrentPlayerBullet.
		return PlayerPrefs.GetInt("AmountBulletCurrent", 10);
	}

	public static void SetAmountBulletCurrent(int value)
	{
		CurrentPlayerBullet = value;
		PlayerPrefs.SetInt("AmountBulletCurrent", value);
	}


	public static int GetIndexUpgradeItem(int IndexCharacter, int IndexItem)
	{
		// Index 0 means no upgrade bought; an example key is Character1_IndexUpgradeItem3.
		return PlayerPrefs.GetInt("Character" + IndexCharacter + "_IndexUpgradeItem" + IndexItem, 0);
	}

	public static void SetIndexUpgradeItem(int IndexCharacter, int IndexItem, int IndexUpgrade)
	{
		PlayerPrefs.SetInt("Character" + IndexCharacter + "_IndexUpgradeItem" + IndexItem, IndexUpgrade);
	}

	public static int GetValueUpgradeItem(int IndexCharacter, int IndexItem)
	{
		// Stored index n selects column n - 1 of the upgrade table, and 0 selects the base value.
		// For example, character 1, item 3 with index 2 returns NV1UpgradeValue[3, 1]. Indexes
		// above 5 run past the five columns.
		int upgradeIndex = GetIndexUpgradeItem(IndexCharacter, IndexItem) - 1;
		if (upgradeIndex >= 0)
		{
			if (IndexCharacter == 0)
			{
				return NV0UpgradeValue[IndexItem, upgradeIndex];
			}
			if (IndexCharacter == 1)
			{
				return NV1UpgradeValue[IndexItem, upgradeIndex];
			}
			// Character indexes other than 0 and 1 read the third table here, but the base branch
			// below indexes NVBaseValue directly, so only 0 to 2 work there.
			return NV2UpgradeValue[IndexItem, upgradeIndex];
		}
		return NVBaseValue[IndexCharacter, IndexItem];
	}

	public static void SetValueUpgradeItem1(int IndexCharacter, int IndexItem, int ValueUpgrade)
	{
		PlayerPrefs.SetInt("Character" + IndexCharacter + "_ValueUpgradeItem" + IndexItem, ValueUpgrade);
	}

	public static void UnlockLevel(int MapIndex, int LevelIndex)
	{
		PlayerPrefs.SetInt("Level" + MapIndex + "_" + LevelIndex, 1);
	}

	public static bool IsUnlockLevel(int MapIndex, int LevelIndex)
	{
		// A missing key reads 0, so a level is locked unless UnlockLevel or UnlockAll wrote it.
		if (PlayerPrefs.GetInt("Level" + MapIndex + "_" + LevelIndex) == 1)
		{
			return true;
		}
		return false;
	}

	public static int GetStarLevel(int MapIndex, int LevelIndex)
	{
		return PlayerPrefs.GetInt("StarLevel" + MapIndex + "_" + LevelIndex, 0);
	}

	public static void SetStarLevel(int MapIndex, int LevelIndex, int starcount)
	{
		PlayerPrefs.SetInt("StarLevel" + MapIndex + "_" + LevelIndex, starcount);
	}

	public static int GetTotalStar(int MapIndex)
	{
		int total = 0;
		for (int i = 1; i <= MaxLevelInOneWorld; i++)
		{
			total += PlayerPrefs.GetInt("StarLevel" + MapIndex + "_" + i);
		}
		return total;
	}

	public static int GetTotalStar()
	{
		int total = 0;
		// Sums 4 worlds of 7 levels; with 3 stars each, as UnlockAll writes, the total is 84.
		for (int i = 1; i <= MaxWorld; i++)
		{
			for (int j = 1; j <= MaxLevelInOneWorld; j++)
			{
				total += PlayerPrefs.GetInt("StarLevel" + i + "_" + j);
			}
		}
		return total;
	}

	public static void UnlockAll()
	{
		for (int i = 1; i <= MaxWorld; i++)
		{
			for (int j = 1; j <= MaxLevelInOneWorld; j++)
			{
				PlayerPrefs.SetInt("Level" + i + "_" + j, 1);
				PlayerPrefs.SetInt("StarLevel" + i + "_" + j, 3);
			}
		}
	}

	public static void UnlockCharacter(int i)
	{
		PlayerPrefs.SetInt("UnlockCharacter" + i, 1);
	}

	public static bool CheckUnlockCharacter(int i)
	{
		int unlocked = PlayerPrefs.GetInt("UnlockCharacter" + i);
		return true;
	}
}
