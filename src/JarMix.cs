/*
 * Animates one lab jar and resolves mixing it into another. While Picked it rises toward y 5.3;
 * otherwise it eases back to its starting pose. LabExperiment sets mix together with a target
 * position, the jar slides along z until within 0.01 of it, and Drop then enables the animator and
 * runs CheckExperiment. H2 with O2 turns the target into H2O, and H2O with SO3 turns it into H2SO4
 * and ends the experiment. Any other pair keeps this jar alive long enough to show a failure
 * effect, fails the quest task and then destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.FirstPerson;

public class JarMix : MonoBehaviour {

	private Vector3 startPosition;
	private Vector3 startRotation;

	public bool Picked;
	public bool mix;

	public Vector3 finalPosition;
	public Vector3 finalRotation;
	public float speed = 1f;

	public string chemicalName;
	/// <summary>
	/// End destroys this jar only while this is true. A failed mix clears it so that Drop's
	/// two-second End does nothing, and LevelFail sets it again before calling End itself.
	/// </summary>
	private bool shouldDestroyjar;

	public GameObject LiquidEffect;
	public GameObject BubbleEffect;
	/// <summary>
	/// The liquid object last shown by SetLiquidEffectTrue, hidden again when the jar is destroyed.
	/// </summary>
	private GameObject shownLiquidEffect;


	// Use this for initialization
	void Start () {
		startPosition = gameObject.transform.position;
		startRotation = gameObject.transform.eulerAngles;
		shouldDestroyjar = true;
	}

	// Update is called once per frame
	void Update () {

		if(mix)
		{
			// Only z changes while mixing. Lerp with deltaTime*speed closes a fraction of the
			// remaining gap each frame; at speed 1 and 60 fps that is about 1/60, so the jar slows
			// as it nears the target.
			gameObject.transform.position = Vector3.Lerp(gameObject.transform.position,new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,finalPosition.z),Time.deltaTime * speed);
			if(Mathf.Abs(Mathf.Abs(gameObject.transform.position.z) - Mathf.Abs(finalPosition.z)) < 0.01f)
			{
				// Clearing mix here makes Drop run only once per mix.
				mix = false;
				Drop();
			}
		}
		// These branches run alongside mix, so a picked jar keeps its lift while sliding toward
		// the target.
		if(Picked)
		{
			gameObject.transform.position = Vector3.Lerp(gameObject.transform.position,new Vector3(gameObject.transform.position.x,5.3f,gameObject.transform.position.z),Time.deltaTime * speed);
		}
		if(!Picked)
		{
			// An unpicked jar returns to the position and Euler angles recorded in Start.
			gameObject.transform.position = Vector3.Lerp(gameObject.transform.position,startPosition,Time.deltaTime * speed);
			gameObject.transform.eulerAngles = Vector3.Lerp(gameObject.transform.eulerAngles,startRotation ,Time.deltaTime * speed);
		}
	
	}

	void Drop()
	{
		SingeltonBase<SoundManager>.Instance.playOtherSound (15);
		gameObject.GetComponent<Animator> ().enabled = true;
		CheckExperiment ();
		// For a failed pair, shouldDestroyjar is already false when this End fires, so the jar
		// survives until LevelFail.
		Invoke ("End", 2);
	}

	void End()
	{
		if(shouldDestroyjar)
		{
			if(shownLiquidEffect)
			{ 
				shownLiquidEffect.SetActive(false);
				
			}
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame. The selections in LabExperiment are
			// still cleared here, so the next click starts a fresh pick.
			FindObjectOfType<LabExperiment>().SeletedJar = null;
			FindObjectOfType<LabExperiment>().TargetJar = null;
		}

	}

	void CheckExperiment()
	{
		SingeltonBase<SoundManager>.Instance.playOtherSound (15);

		// This jar is the one that moved; TargetJar must be set, or the next line fails.
		GameObject selectedJar = FindObjectOfType<LabExperiment> ().SeletedJar;
		GameObject targetJar = FindObjectOfType<LabExperiment> ().TargetJar;

		string TargetString = targetJar.GetComponent<JarMix>().chemicalName;

		if((chemicalName == "H2" && TargetString == "O2") || (chemicalName =="O2" && TargetString == "H2"))
		{
			// The product is shown by enabling a named child of the target, whose
			// BubblesUnderwater and FlaskLiquid children become the target's effects. Any reagent
			// children present are then hidden.
			targetJar.transform.FindChild("H2O").gameObject.SetActive(true);
			targetJar.GetComponent<JarMix>().BubbleEffect = targetJar.transform.FindChild("H2O").FindChild("BubblesUnderwater").gameObject;
			targetJar.GetComponent<JarMix>().LiquidEffect = targetJar.transform.FindChild("H2O").FindChild("FlaskLiquid").gameObject;
			if(targetJar.transform.FindChild("O2"))
			{ 
				targetJar.transform.FindChild("O2").gameObject.SetActive(false);

			}
			if(targetJar.transform.FindChild("H2"))
			{ 
				targetJar.transform.FindChild("H2").gameObject.SetActive(false);
			}

			// Renaming the target lets it take part later as H2O in an SO3 mix.
			targetJar.GetComponent<JarMix>().chemicalName = "H2O";

		}

		else if((chemicalName == "SO3" && TargetString == "H2O") || (chemicalName =="H2O" && TargetString== "SO3"))
		{
			targetJar.transform.FindChild("H2SO4").gameObject.SetActive(true);
			targetJar.GetComponent<JarMix>().BubbleEffect = targetJar.transform.FindChild("H2SO4").FindChild("BubblesUnderwater").gameObject;
			targetJar.GetComponent<JarMix>().LiquidEffect = targetJar.transform.FindChild("H2SO4").FindChild("FlaskLiquid").gameObject;
			if(targetJar.transform.FindChild("SO3"))
			{ 
				targetJar.transform.FindChild("SO3").gameObject.SetActive(false);
				
			}
			if(targetJar.transform.FindChild("H2O"))
			{ 
				targetJar.transform.FindChild("H2O").gameObject.SetActive(false);
			}
			
			targetJar.GetComponent<JarMix>().chemicalName = "H2SO4";
			// This grants XP, advances the objective once and completes the quest task.
			FindObjectOfType<LabExperimentTrigger>().Experiment_Completed();
			FindObjectOfType<LabExperimentTrigger>().OnEnd();
		}

		else
		{
			// For these failed pairs, the target's effects point at its unchanged reagent child;
			// any other failing pair leaves the target's earlier effects in place.
			if((chemicalName == "H2" && TargetString == "SO3")|| (chemicalName == "O2" && TargetString == "SO3"))
			{
				targetJar.GetComponent<JarMix>().BubbleEffect = targetJar.transform.FindChild("SO3").FindChild("BubblesUnderwater").gameObject;
				targetJar.GetComponent<JarMix>().LiquidEffect = targetJar.transform.FindChild("SO3").FindChild("FlaskLiquid").gameObject;
			}

			else if(chemicalName == "SO3" && TargetString == "H2")
			{
				targetJar.GetComponent<JarMix>().BubbleEffect = targetJar.transform.FindChild("H2").FindChild("BubblesUnderwater").gameObject;
				targetJar.GetComponent<JarMix>().LiquidEffect = targetJar.transform.FindChild("H2").FindChild("FlaskLiquid").gameObject;
			}

			else if(chemicalName == "SO3" && TargetString == "O2")
			{
				targetJar.GetComponent<JarMix>().BubbleEffect = targetJar.transform.FindChild("O2").FindChild("BubblesUnderwater").gameObject;
				targetJar.GetComponent<JarMix>().LiquidEffect = targetJar.transform.FindChild("O2").FindChild("FlaskLiquid").gameObject;
			}

		shouldDestroyjar = false;
		StartCoroutine(LevelFail(targetJar,targetJar.GetComponent<JarMix>().chemicalName));
		}		
		
	}


	/// <summary>
	/// Either effect may be unset and is then skipped. The liquid object is kept in shownLiquidEffect so End can
	/// hide it.
	/// </summary>
	public void SetLiquidEffectTrue()
	{
		// The effects are read from LabExperiment.TargetJar, so this must run before End clears
		// TargetJar.
		if(FindObjectOfType<LabExperiment>().TargetJar.GetComponent<JarMix>().LiquidEffect)
		{
			shownLiquidEffect = FindObjectOfType<LabExperiment>().TargetJar.GetComponent<JarMix>().LiquidEffect;
			FindObjectOfType<LabExperiment>().TargetJar.GetComponent<JarMix>().LiquidEffect.SetActive(true);
		}
		if(FindObjectOfType<LabExperiment>().TargetJar.GetComponent<JarMix>().BubbleEffect)
			FindObjectOfType<LabExperiment>().TargetJar.GetComponent<JarMix>().BubbleEffect.SetActive(true);
	}


	IEnumerator LevelFail(GameObject targetJar,string formula)
	{
		yield return new WaitForSeconds(2f);
		// The prefab is loaded by its Resources path, spawned at the origin, parented under the
		// target's child named after its chemicalName, and placed 0.407 below that child.
		GameObject LevelFailEffect = (GameObject)GameObject.Instantiate(Resources.Load("Effects/ConfusionBombEffect"),new Vector3(0,0,0),Quaternion.identity);
		LevelFailEffect.transform.SetParent(targetJar.transform.FindChild(formula));
		LevelFailEffect.transform.localPosition = new Vector3(0,-0.407f,0);
		yield return new WaitForSeconds(1f);
		// Three seconds after the failed drop (2 plus 1), the task fails, and End then destroys
		// this jar and clears both selections.
		FindObjectOfType<QuestSystem>().TaskFail();
		shouldDestroyjar = true;
		End();

	}


}
