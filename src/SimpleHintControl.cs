/*
 * Runs one tutorial hint popup. InitHint fills in the text, the optional cursor and the typewriter
 * timing, registers the hint id with GameManager, positions the popup and hides it. ShowHint later
 * plays the enter clip and types the text. OKPressed hands control back to the HintController and
 * plays the exit clip before destroying the popup. InitHint must run before ShowHint, because it
 * is where the components are cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleHintControl : MonoBehaviour
{
    //External object
    private HintController callerScript;

    //Self Component
    private Animation selfAnim;
    private Button okButton;
    private ChatTypewriter typewriter;

    // Use this for initialization
    void Start()
    {

    }

    public void InitHint(int id, HintController caller, Vector3 position, string content, int cursorPos)
    {
        // Words per second for the typewriter; a five-word hint types in 0.625 seconds.
        float CPS = 8;

        GameManager gameManager = GameObject.Find("SceneChanger").GetComponent<GameManager>();
        this.selfAnim = this.GetComponent<Animation>();
        this.okButton = this.transform.GetComponentInChildren<Button>();
        this.typewriter = this.GetComponentInChildren<ChatTypewriter>();

        gameManager.AddDisplayedHint(id);

        Transform trans = this.transform.Find("Container");
        Text actualText = trans.Find("ContentText").GetComponent<Text>();
        Transform cursorParent = trans.Find("Cursors");

        actualText.text = content;
        //Cursors
        if (cursorPos >= 0)
        {
            // cursorPos picks which child of Cursors to show; a negative value shows none.
            cursorParent.GetChild(cursorPos).gameObject.SetActive(true);
        }

        //Typewriter related
        float wordCount = content.Split(' ').Length;
        float typewriterDuration = wordCount / CPS;
        print("Word Count : " + wordCount + " Duration : " + typewriterDuration);
        this.typewriter.SetDuration(typewriterDuration);

        this.callerScript = caller;

        // The button stays off until the enter clip ends, so OK cannot be pressed mid-animation.
        this.okButton.interactable = false;

        // Only the Container is moved; the root object stays where it is.
        trans.position = position;

        this.gameObject.SetActive(false);
    }
    private void ActivateButton()
    {
        this.okButton.interactable = true;
    }
    private void DestroyTutorial()
    {
        Destroy(this.gameObject);
    }

    //Method
    public void ShowHint()
    {
        this.gameObject.SetActive(true);
        float animDuration = this.selfAnim.GetClip("TutorialSimpleEnter").length;
        this.selfAnim.Play("TutorialSimpleEnter", PlayMode.StopAll);
        this.typewriter.StartTypeWriting();
        Invoke("ActivateButton", animDuration);
    }
    public void OKPressed()
    {
        this.callerScript.RemoveHint(transform);
        this.callerScript.ShowNextHint();

        //Trigger destroy by animation
        this.okButton.interactable = false;
        float animDuration = this.selfAnim.GetClip("TutorialSimpleExit").length;
        this.selfAnim.Play("TutorialSimpleExit", PlayMode.StopAll);
        Invoke("DestroyTutorial", animDuration);
    }
}
