/*
 * Shows the saved "money" as a burst of coins. Two seconds after load, go launches one coin every
 * 0.15 seconds, largest denomination first, and each launch restarts go until the amount is used
 * up or limit counts 100 restarts. temp holds the amount still to drop.
 */
using UnityEngine;
using System.Collections;

public class coindropper : MonoBehaviour {

	int temp;
	int limit;

	GameObject title1;
	GameObject title2;
	void Awake () {
		title1 = GameObject.Find("title1");
		title2 = GameObject.Find("title2");

		limit=0;

		temp = PlayerPrefs.GetInt("money");
		Invoke("go1",2);
	}

	void go1()
	{
		StartCoroutine(go());
	}
	
	IEnumerator go()
	{
		yield return new WaitForSeconds(0.15f);
		// Each call matches at most one branch, since each subtraction leaves temp below the next
		// branch's range. Example: 123 drops one shopcoin3, two shopcoin2 and three shopcoin1, six
		// coins in all; zero or a negative amount drops none.
		if(temp>=1&&temp<10)
		{
			temp--;
			GameObject shopcoin = (GameObject)Instantiate(Resources.Load("Perfab/shopcoin1"),transform.position,Quaternion.identity);
			shopcoin.transform.eulerAngles = new Vector3(Random.Range(0,360),45,Random.Range(0,360));
			shopcoin.transform.GetChild(0).rigidbody.AddForce(Vector3.up * 500);
			StopCoroutine(go());
			// The cap allows at most 101 coins, so large amounts are shown only in part.
			if(limit<100)
			{
				StartCoroutine(go());
				limit++;
			}
		}
		if(temp>=10&&temp<100)
		{
			temp-=10;
			GameObject shopcoin = (GameObject)Instantiate(Resources.Load("Perfab/shopcoin2"),transform.position,Quaternion.identity);
			shopcoin.transform.eulerAngles = new Vector3(Random.Range(0,360),45,Random.Range(0,360));
			shopcoin.transform.GetChild(0).rigidbody.AddForce(Vector3.up * 500);
			StopCoroutine(go());
			if(limit<100)
			{
				StartCoroutine(go());
				limit++;
			}
		}
		if(temp>=100)
		{
			temp-=100;
			GameObject shopcoin = (GameObject)Instantiate(Resources.Load("Perfab/shopcoin3"),transform.position,Quaternion.identity);
			shopcoin.transform.eulerAngles = new Vector3(Random.Range(0,360),45,Random.Range(0,360));
			shopcoin.transform.GetChild(0).rigidbody.AddForce(Vector3.up * 500);
			StopCoroutine(go());
			if(limit<100)
			{
				StartCoroutine(go());
				limit++;
			}
		}
	}

	IEnumerator go2()
	{
		for(int i=0;i<100;i++)
		{
			if(title1.GetComponent<UnityEngine.UI.Text>().fontSize<5)
			{
				title1.GetComponent<UnityEngine.UI.Text>().enabled = false;
				title2.GetComponent<UnityEngine.UI.Text>().enabled = false;
			}
			yield return new WaitForSeconds(0.025f);
			title1.GetComponent<UnityEngine.UI.Text>().fontSize = (int)(title1.GetComponent<UnityEngine.UI.Text>().fontSize*0.95f);
			title2.GetComponent<UnityEngine.UI.Text>().fontSize = (int)(title2.GetComponent<UnityEngine.UI.Text>().fontSize*0.95f);
		}

	}
}
