// Stand-in for the ad and analytics SDK: it shows no ad and sends nothing, it prints what it would do.
using System;
using UnityEngine;

namespace uHZD
{
	public class GBNHZshow : MonoBehaviour
	{
		public void ShowNow() { Console.WriteLine("ad: interstitial shown"); }
	}

	public class LANRIDORFlurry : MonoBehaviour
	{
		public void pSetEventKeyVal(string key, string value) { Console.WriteLine("analytics: " + key + value); }
		public void pSetEventStr(string text) { Console.WriteLine("analytics: " + text); }
	}
}
