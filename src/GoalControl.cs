using UnityEngine;

public class GoalControl : MonoBehaviour {
    Animation selfAnim;

    // Use this for initialization
    void Start () {
        selfAnim = GetComponent<Animation>();
	}

    public void PlayAnim(string name)
    {
        selfAnim.Play(name);
    }

    // Update is called once per frame
    void Update () {

    }
}
