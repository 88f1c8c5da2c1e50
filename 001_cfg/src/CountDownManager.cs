/*
 * Keeps at most one running coroutine per string key on this MonoBehaviour singleton. Starting
 * under an existing key stops the old coroutine first, and every stored coroutine is stopped when
 * the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CountDownManager : MonoSingleton<CountDownManager>
{
    public Dictionary<string, Coroutine> CountDownCoroutineDic = new Dictionary<string, Coroutine>();

	/// <summary>
	/// 替代某些功能的计时器，比如点击按钮间隔，只执行某计时器第一个
	/// 注意每次执行完之后记得移除key！
	/// </summary>
	/// <param name="key">对应相同功能的key</param>
	public void StartCoroutineDic(IEnumerator c, string key)
	{
		if (!CountDownCoroutineDic.ContainsKey(key))
		{
			CountDownCoroutineDic.Add(key, StartCoroutine(c));
		}
		else
		{
			// Stopping removes the key, so the next check passes and the new coroutine replaces
			// the old one.
			StopCoroutineDic(key);
			if (!CountDownCoroutineDic.ContainsKey(key))
			{
				CountDownCoroutineDic.Add(key, StartCoroutine(c));
			}
		}
	}

	public void StopCoroutineDic(string key)
	{
		if (CountDownCoroutineDic.ContainsKey(key))
		{
			StopCoroutine(CountDownCoroutineDic[key]);
			CountDownCoroutineDic.Remove(key);
		}
	}

	void Start()
    {
        
    }

	private void OnDestroy()
	{
        foreach(var v in CountDownCoroutineDic.Values)
        {
            StopCoroutine(v);
        }
	}
}
