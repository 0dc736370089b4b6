using UnityEngine;

public class MixSoap : MonoBehaviour {

    public GameObject soapEffect;

	// Use this for initialization
	void Start () {
        soapEffect.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Repeat calls show the effect again, but isSoapMixed completes the task only once.
    /// </summary>
    public void MixSoapInSwimmingPool() {
        if (transform.FindChild("glow")) {
            transform.FindChild("glow").gameObject.SetActive(false);
        }
        soapEffect.SetActive(true);
        FindObjectOfType<isSoapMixed>().MixSoap();
    }
    

}
