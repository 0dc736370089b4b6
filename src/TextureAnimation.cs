using UnityEngine;

public class TextureAnimation : MonoBehaviour {

    public Renderer rend;

    private float scaleX = 1f;
	// Use this for initialization
	void Start () {

        rend = GetComponent<Renderer>();
	
	}
	
	// Update is called once per frame
	void Update () {

        // Scrolls the texture left at 0.22 UV units per second; after 10 seconds the offset x is
        // -2.2, which a repeating texture wraps around.
        scaleX -= Time.deltaTime * 0.22f;
        rend.material.mainTextureOffset = new Vector2(scaleX, 1f);
	}
}
