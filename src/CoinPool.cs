using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the run's coins for reuse. WorldSection takes a coin for every coin of a section, and a
/// coin comes back on its own when it is switched off (Coin.OnDisable), so a collected coin is
/// handed out again to the next section that is built.
/// </summary>
public class CoinPool : MonoBehaviour
{
	public static CoinPool _;

	List<GameObject> coins = new List<GameObject>();

	void Awake()
	{
		_ = this;
	}

	/// <summary>
	/// An active coin, parented to the pool until the caller places it. Coins destroyed with their
	/// section while they waited here are dropped; a new one is made from PrefabManager's coin
	/// when none is left.
	/// </summary>
	public GameObject GetCoin()
	{
		GameObject coin = null;
		while (coin == null && coins.Count > 0)
		{
			coin = coins[coins.Count - 1];
			coins.RemoveAt(coins.Count - 1);
		}

		if (coin == null)
		{
			coin = (GameObject)Instantiate(PrefabManager.instanse.coin, transform);
		}
		else
		{
			coin.transform.SetParent(transform, false);
		}
		coin.SetActive(true);
		return coin;
	}

	public void ReturnCoin(GameObject coin)
	{
		if (!coins.Contains(coin))
		{
			coins.Add(coin);
		}
	}

	/// <summary>
	/// Takes the coins out of a section that is about to be removed, so that they are not destroyed
	/// with it. Coins still on the road are switched off, which returns them to the pool.
	/// </summary>
	public void TakeBackCoins(GameObject section)
	{
		foreach (Coin coin in section.GetComponentsInChildren<Coin>(true))
		{
			coin.gameObject.SetActive(false);
			coin.transform.SetParent(transform, false);
		}
	}
}
