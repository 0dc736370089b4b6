/*
 * Loads the JSON text asset Dialouges/DialougesList from Resources on Start and deserializes it
 * into Game_Dialouges, grouped as greetings, positive and negative greeting replies, and lists of
 * help questions and replies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.UI;


	public class Dialouges : MonoBehaviour
	{

		[Serializable]
		public class Dialouge
		{
			public string my_Dialouge;
		}

		[Serializable]
		public class Help_Dialouges
		{
			public List<string> help_String;
		}			

		[Serializable]
		public class Data
		{
			/// <summary>
			/// Newtonsoft builds Data with its constructor first, so keys missing from the JSON
			/// keep these empty lists.
			/// </summary>
			public List<Dialouge> Greetings = new List<Dialouge>();
			public List<Dialouge> Greet_Positive_Replies = new List<Dialouge>();
			public List<Dialouge> Greet_Negative_Replies = new List<Dialouge>();
			public List<Help_Dialouges> Help_Questions = new List<Help_Dialouges>();
			public List<Help_Dialouges> Help_Replies = new List<Help_Dialouges>();
		}

		public Data Game_Dialouges;
		private void Start()
		{
			TextAsset DoTextAsset = Resources.Load("Dialouges/DialougesList") as TextAsset;
			string Jsontext = DoTextAsset.ToString ();
			Game_Dialouges = new Data ();
			Game_Dialouges = JsonConvert.DeserializeObject<Data>(Jsontext);

		}




	}
