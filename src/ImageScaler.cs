using UnityEngine;

public class ImageScaler : MonoBehaviour {
    public float targetSize = 1.2f;
    float speed;
	// Use this for initialization
	void Start () {
        
	}

    public void InitScaler(float duration)
    {
        speed = (targetSize - 1) / duration;
    }

	// Update is called once per frame
	void Update () {
        Vector3 newAmount = new Vector3(speed * Time.deltaTime, speed * Time.deltaTime, 0);
        transform.localScale += newAmount;
	}
}
