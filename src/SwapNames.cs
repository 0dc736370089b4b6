/*
 * Runs the jar-name swap scene. SwapJarNames moves the main camera to Camposition and disables
 * SmoothFollow so the camera stays there. It then starts both name animators, reports the
 * experiment complete and sends the teacher walking to TeacherTarget. ShowEffectSwapJars waits two
 * seconds before ShowEffect spawns a confusion-bomb effect at the second name, plays the blast
 * sound and ends the experiment.
 */
using UnityEngine;

public class SwapNames : MonoBehaviour
{
	public GameObject FirstJarName;
	public GameObject SecondJarName;

	public GameObject Camposition;
	public GameObject Teacher;
	public GameObject TeacherTarget;
	public GameObject Jar;
    public GameObject g1;
    public GameObject g2;

	// Start is called before the first frame update
	void Start()
    {
        
    }

    public void SwapJarNames()
	{
        Camera.main.transform.position = Camposition.transform.position;
		Camera.main.GetComponent<SmoothFollow>().enabled = false;
		FirstJarName.GetComponent<Animator>().enabled = true;
		SecondJarName.GetComponent<Animator>().enabled = true;

		FindObjectOfType<LabExperimentTrigger>().Experiment_Completed();
		Teacher.SetActive(true);
		Teacher.GetComponent<NavMeshAgent>().SetDestination(TeacherTarget.transform.position);
		Teacher.GetComponent<NPCFollow>().StartBehavior();
		Teacher.GetComponent<NPCFollow>().startWalking = true;
	}

    public void ShowEffectSwapJars()
	{
        Invoke("ShowEffect", 2f);
	}

    public void ShowEffect()
	{
		Instantiate(Resources.Load("Effects/ConfusionBombEffect"), SecondJarName.transform.position, Quaternion.identity);
		SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.BLAST);
		FindObjectOfType<LabExperimentTrigger>().OnEnd();
	}
}
