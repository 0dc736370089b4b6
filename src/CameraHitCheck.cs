/*
 * Swaps a character's materials to glow versions and pulls the follow camera closer while this
 * object overlaps a collider tagged House, then restores both when it leaves. Update keeps this
 * object's yaw in step with SmoothFollow.RotationY.
 */
using UnityEngine;

public class CameraHitCheck : MonoBehaviour
{
	public GameObject MainCam;
	public GameObject OutlineCamera;
	public SkinnedMeshRenderer Girl;
	public SkinnedMeshRenderer hair;

	public Material ActualMaterial;
	public Material glow;

	public Material ActualHair;
	public Material glowHair;

	void Update()
	{
		transform.localEulerAngles = new Vector3 (0, MainCam.GetComponent<SmoothFollow> ().RotationY, Time.deltaTime*2);	
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.CompareTag("House"))
		{
			if(transform.name!="CameraHitBoy")
			{
				Girl.material = glow;
			}
			else
			{
				// For CameraHitBoy the mesh has ten material slots: slots 0, 1, 4, 7, 8 and 9 get
				// the body material and slots 2, 3, 5 and 6 get the hair one. The whole array is
				// assigned at once because Renderer.materials hands back a copy.
				Material[] Temp = new Material[10];
				for(int i =0;i<Temp.Length;i++)
				{
					if(i==0||i==1||i==4||i==7||i==8||i==9)
					{
						Temp[i] = glow;
					}
					else
					{
						Temp[i] = glowHair;
					}
				}

				Girl.materials = Temp;
			}

			MainCam.GetComponent<SmoothFollow>().LerpDistance = 2f;
		}
	}

	/// <summary>
	/// Reapplies the enter logic on each physics step while the overlap lasts.
	/// </summary>
	void OnTriggerStay(Collider c)
	{
		if(c.CompareTag("House"))
		{
			if(transform.name!="CameraHitBoy")
			{
				Girl.material = glow;
			}
			else
			{
				Material[] Temp = new Material[10];
				for(int i =0;i<Temp.Length;i++)
				{
					if(i==0||i==1||i==4||i==7||i==8||i==9)
					{
						Temp[i] = glow;
					}
					else
					{
						Temp[i] = glowHair;
					}
				}

				Girl.materials = Temp;
			}


			MainCam.GetComponent<SmoothFollow>().LerpDistance = 2f;
		}
	}
	void OnTriggerExit(Collider c)
	{
		if(c.CompareTag("House"))
		{
			if(transform.name!="CameraHitBoy")
			{
				Girl.material = ActualMaterial;
			}
			else
			{
				Material[] Temp = new Material[10];
				for(int i =0;i<Temp.Length;i++)
				{
					if(i==0||i==1||i==4||i==7||i==8||i==9)
					{
						Temp[i] = ActualMaterial;
					}
					else
					{
						Temp[i] = ActualHair;
					}
				}

				Girl.materials = Temp;
			}


			// The camera goes back to 3.7 on exit, compared with 2 while inside.
			MainCam.GetComponent<SmoothFollow>().LerpDistance = 3.7f;
		}
	}

}
