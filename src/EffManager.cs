/*
 * Spawns visual effects from the pool named "Effect" at a given position and rotation, through one
 * static instance that other scripts call. Awake keeps the first EffManager as instance and
 * destroys the whole GameObject of any later copy. Each Creat method passes its prefab field to
 * Spawn. The text effect also sets up the spawned BonusEff with a coin or health value.
 */
using UnityEngine;
using PathologicalGames;

public class EffManager : MonoBehaviour {

	public static EffManager instance;
	public GameObject BinhBreakEff,CoinEff,DustEff,ExplodeEff,Gachdo_Break,Gachhong_Break,Gachtim_Break,GachVang_Break,SmokeJumpEff,TextEff;
	private void Awake()
	{
		if (EffManager.instance == null) {
			EffManager.instance = this;
		} else {
			Destroy (this.gameObject);
		}
	}

	public void CreatBinhBreakEff(Vector3 p, Quaternion q){
		PoolManager.Pools["Effect"].Spawn (BinhBreakEff,p,q);
	} 

	public void CreatCoinEff(Vector3 p, Quaternion q){
		PoolManager.Pools["Effect"].Spawn (CoinEff,p,q);
	} 

	public void CreatDustEff(Vector3 p, Quaternion q){
		PoolManager.Pools["Effect"].Spawn (DustEff,p,q);
	} 

	/// <summary>
	/// Unlike the other effects, the explosion takes no rotation and always spawns with
	/// Quaternion.identity.
	/// </summary>
	public void CreatExplodeEff(Vector3 p){
		PoolManager.Pools["Effect"].Spawn (ExplodeEff,p,Quaternion.identity);
	} 

	public void CreatGachdo_Break(Vector3 p, Quaternion q){
		PoolManager.Pools["Effect"].Spawn (Gachdo_Break,p,q);
	} 

	public void CreatGachVang_Break(Vector3 p, Quaternion q){
		PoolManager.Pools["Effect"].Spawn (GachVang_Break,p,q);
	} 

	public void CreatGachhong_Break(Vector3 p, Quaternion q){
		PoolManager.Pools["Effect"].Spawn (Gachhong_Break,p,q);
	} 

	public void CreatGachtim_Break(Vector3 p, Quaternion q){
		PoolManager.Pools["Effect"].Spawn (Gachtim_Break,p,q);
	} 

	public void CreatSmokeJumpEff(Vector3 p, Quaternion q){
		PoolManager.Pools["Effect"].Spawn (SmokeJumpEff,p,q);
	} 

	/// <summary>
	/// isCoin picks which BonusEff initializer receives value. The TextEff prefab must carry a
	/// BonusEff component, or GetComponent returns null and the call throws.
	/// </summary>
	public void CreatTextEff(bool isCoin, int value, Vector3 p, Quaternion q){
		Transform eff = PoolManager.Pools["Effect"].Spawn (TextEff,p,q);
		if (isCoin) {
			eff.GetComponent<BonusEff> ().InitCoinsEff (value);
		} else {
			eff.GetComponent<BonusEff> ().InitHealthEff (value);
		}
	}
}
