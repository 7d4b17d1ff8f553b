/*
 * Spawns pooled reward icons and amount labels under this transform and animates them with
 * DOTween. PoolItemAmount places a text label at a point and recycles it one second later.
 * PoolItem starts a coroutine that waits one frame, then spawns eight copies of the chosen icon,
 * one per frame. Each copy scatters to a random point near the spawn position and waits
 * delayToTarget. It then flies to the matching target, where gold and gem copies get a scale punch
 * before being recycled and bell copies are recycled on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ItchyOwl.ObjectPooling;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class AnimationSpawnItemUI : Singleton<AnimationSpawnItemUI>
{
	[Header("Item Gold")] 
	public GameObject itemGold;
	public RectTransform posTargetItemGold;

	[Header("Item Gem")] 
	public GameObject itemGem;
	public RectTransform posTargetItemGem;

	[Header("Item Bell")] 
	public GameObject itemBell;
	public RectTransform posTargetItemBell;

	[Header("Item Amount")] 
	public GameObject itemAmount;

	[Header("Manager")] 
	public float speedOut = 100f;
	public float delayToTarget = 0.5f;
	public float speedToTarget = 100f;

	public void PoolItemAmount(string amountText, Vector3 posSpawn)
	{
		// The label prefab must have a TextMeshProUGUI on its first child, or GetComponent returns
		// null and SetText throws.
		var itemClone = GameObjectPooler.Spawn(itemAmount, transform);
		itemClone.transform.position = posSpawn;
		itemClone.transform.GetChild(0).GetComponent<TextMeshProUGUI>().SetText(amountText);

		// The label is recycled after a fixed one second, whatever the text.
		DOVirtual.DelayedCall(1f, () =>
		{
			GameObjectPooler.Recycle(itemClone);
		});
	}

	public void PoolItem(TypeItem typeItem, Vector3 posSpawn)
	{
		StartCoroutine(TimerPoolItem(typeItem, posSpawn));
	}

	IEnumerator TimerPoolItem(TypeItem typeItem, Vector3 posSpawn)
	{
		// Waiting one frame means the first icon appears on the frame after PoolItem is called.
		yield return null;
		switch (typeItem)
		{
			case TypeItem.ItemGold:
			{
				// Eight icons are spawned per call; each declares its own itemClone inside the
				// loop, so every callback chain recycles its own copy.
				for (var i = 0; i < 8; i++)
				{
					var itemClone = GameObjectPooler.Spawn(itemGold, transform);
					itemClone.transform.position = posSpawn;
					// The scatter point lies within ±1.4 on x and from 1.75 below to 0.25 above on
					// y, so icons mostly drop down; a spawn at (0,0) might scatter to (0.9,-1.2).
					var newPosition = new Vector3(posSpawn.x + Random.Range(-1.4f, 1.4f),
						posSpawn.y + Random.Range(-1.75f, 0.25f));
					itemClone.transform.DOMove(newPosition, speedOut).SetSpeedBased(true).SetDelay(0f).OnComplete(
						() =>
						{
							itemClone.transform.DOMove(posTargetItemGold.transform.position, speedToTarget)
								.SetSpeedBased(true)
								.SetDelay(delayToTarget).OnComplete(() =>
								{
									itemClone.transform.DOPunchScale(Vector3.one * 0.35f, 0.2f).OnComplete(() =>
									{
										RecyclePool(itemClone);
									});
								});
						});
					// Yielding each iteration spreads the eight spawns over eight frames instead
					// of one burst.
					yield return null;
				}
			}
				break;
			case TypeItem.ItemGem:
			{
				for (var i = 0; i < 8; i++)
				{
					var itemClone = GameObjectPooler.Spawn(itemGem, transform);
					itemClone.transform.position = posSpawn;
					var newPosition = new Vector3(posSpawn.x + Random.Range(-1.4f, 1.4f),
						posSpawn.y + Random.Range(-1.75f, 0.5f));
					itemClone.transform.DOMove(newPosition, speedOut).SetSpeedBased(true).SetDelay(0f).OnComplete(
						() =>
						{
							itemClone.transform.DOMove(posTargetItemGem.transform.position, speedToTarget)
								.SetSpeedBased(true)
								.SetDelay(delayToTarget).OnComplete(() =>
								{
									itemClone.transform.DOPunchScale(Vector3.one * 0.35f, 0.2f).OnComplete(() =>
									{
										RecyclePool(itemClone);
									});
								});
						});
					yield return null;
				}
			}
				break;
			case TypeItem.ItemBell:
			{
				for (var i = 0; i < 8; i++)
				{
					var itemClone = GameObjectPooler.Spawn(itemBell, transform);
					itemClone.transform.position = posSpawn;
					var newPosition = new Vector3(posSpawn.x + Random.Range(-1.4f, 1.4f),
						posSpawn.y + Random.Range(-1.75f, 0.55f));
					itemClone.transform.DOMove(newPosition, speedOut).SetSpeedBased(true).SetDelay(0f).OnComplete(
						() =>
						{
							itemClone.transform.DOMove(posTargetItemBell.transform.position, speedToTarget)
								.SetSpeedBased(true)
								.SetDelay(delayToTarget).OnComplete(() =>
								{
									// Bell icons skip the punch-scale step and are recycled as
									// soon as they reach the target.
									RecyclePool(itemClone);
								});
						});
					yield return null;
				}
			}
				break;
		}
	}

	void RecyclePool(GameObject itemPool)
	{
		GameObjectPooler.Recycle(itemPool);
	}

	public enum TypeItem
	{
		ItemGold,
		ItemGem,
		ItemBell,
	}

	[Button]
	void TestSpawnGold()
	{
		PoolItem(TypeItem.ItemGold, Vector3.zero);
	}

	[Button]
	void TestSpawnGem()
	{
		PoolItem(TypeItem.ItemGem, Vector3.zero);
	}
}
