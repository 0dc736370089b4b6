using UnityEngine;

/// <summary>
/// Mouse picking for the mixing puzzle. It holds the jar being moved and the jar it pours into.
/// </summary>
public class LabExperiment : MonoBehaviour {

	public GameObject SeletedJar;
	public GameObject TargetJar;

	public Camera ExperimentCam;
	bool wasPressed;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


		// The button is reported every frame while held, so only the frame it goes down casts.
		if(Input.GetMouseButton(0) && !wasPressed)
		{
			RayCast();
		}
		wasPressed = Input.GetMouseButton(0);
	}



	void RayCast()
	{
		RaycastHit hit;
		Ray ray = ExperimentCam.ScreenPointToRay(Input.mousePosition);

		if(Physics.Raycast(ray,out hit))
		{
			if(hit.collider.CompareTag("Jar"))
			{
				// The first jar clicked becomes the selection. Jars are matched by name, so they
				// need distinct names.
				if(SeletedJar == null)
				{
					SeletedJar = hit.collider.gameObject;
				}



					if(hit.collider.gameObject.name == SeletedJar.name)
					{
						// Clicking the selected jar again toggles it between lifted and released.
						hit.collider.GetComponent<JarMix>().Picked = !hit.collider.GetComponent<JarMix>().Picked;
						if(hit.collider.GetComponent<JarMix>().Picked)
						{
							SeletedJar = hit.collider.gameObject;
						}

						else
						{
							SeletedJar = null;
						}
						 
					}


				else if((SeletedJar != null) && (hit.collider.gameObject.name != SeletedJar.name))
					{
						// Clicking a different jar makes it the target and starts the slide.
						TargetJar = hit.collider.gameObject;
						SeletedJar.GetComponent<JarMix>().finalPosition = TargetJar.transform.position;
						SeletedJar.GetComponent<JarMix>().mix = true;
					}

			}
		}
	}
}
