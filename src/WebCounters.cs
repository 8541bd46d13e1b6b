/*
 * Keeps the last-awoken instance as singleton and offers a coroutine that posts to a counter
 * service for a given id, printing the response text or the error.
 */
using System.Collections;
using UnityEngine;

public class WebCounters:MonoBehaviour 
{
	
	public static WebCounters singleton;
	

	
	void Awake()
	{
		singleton=this;
	}
	
	IEnumerator _Add(int id)
	{
		WWWForm form=new WWWForm();
		// A WWW built with a form sends a POST; this field keeps the form non-empty.
		form.AddField("dummy","dummy");
		string url="http://www.counter-service.example/counters/raise/counter/"+id.ToString()+"/key/YOUR_COUNTER_KEY";
		
		WWW www=new WWW(url,form);
		yield return www;
		if(www.error!=null)
		{
			print (www.error);
		}else
		{
			print(www.text);	
		}
	}
}
