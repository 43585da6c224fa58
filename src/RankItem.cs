/*
 * Fills one ranking row whose Avatar, Name, RankNum and ScoreNum children are looked up in Awake,
 * so SetRank works only after Awake; the avatar comes either as a ready texture or from a path
 * downloaded by a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankItem : MonoBehaviour
{
	private UITexture _avata;
	private UILabel _name;
	private UILabel _rankNum;
	private UILabel _scoreNum;

	private void Awake()
	{
		Transform tf = transform;

		_avata = tf.FindChild("Avatar").GetComponent<UITexture>();
		_name = tf.FindChild("Name").GetComponent<UILabel>();
		_rankNum = tf.FindChild("RankNum").GetComponent<UILabel>();
		_scoreNum = tf.FindChild("ScoreNum").GetComponent<UILabel>();
	}

	public void SetRank(string name, Texture avata, string rankNum, string scoreNum)
	{
		_name.text = name;
		_avata.mainTexture = avata;
		_rankNum.text = rankNum;
		_scoreNum.text = scoreNum;
	}

	public void SetRank(string name, string avataPath, string rankNum, string scoreNum)
	{
		_name.text = name;
		_rankNum.text = rankNum;
		_scoreNum.text = scoreNum;

		// A null or empty path leaves the current avatar unchanged.
		if (!string.IsNullOrEmpty(avataPath))
		{
			StartCoroutine(GetAvata(avataPath));
		}
	}

	private IEnumerator GetAvata(string path)
	{
		WWW www = new WWW(path);
		yield return www;
		
		// On an error or a missing texture the old avatar stays; the request is disposed either
		// way.
		if (string.IsNullOrEmpty(www.error) && www.texture != null)
		{
			_avata.mainTexture = www.texture;
		}
		else
		{
			Debug.LogError("error : " + www.error);
		}
		www.Dispose();
	}
}
