/*
 * Runs one titled tutorial popup: a hint with a title image, its own button text and a voice line.
 * InitHint fills in the text, the title image, the button text, the voice clip and the typewriter
 * timing, registers the hint id with GameManager and hides the popup. ShowHint later plays the
 * enter clip, the voice and the typing. OKPressed stops the voice, hands control back to the
 * HintController and plays the exit clip before destroying the popup. InitHint must run before
 * ShowHint, because it is where the components are cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitledHintControl : MonoBehaviour
{
    //External object
    private HintController callerScript;

    //Self Component
    private Animation selfAnim;
    private AudioSource voiceAudio;
    private Button okButton;
    private ChatTypewriter typewriter;

    public void InitHint(int id, HintController caller, string content, Sprite titleSprite, string buttonText, AudioClip voice)
    {
        // Words per second for the typewriter, as in SimpleHintControl.
        float CPS = 8;

        GameManager gameManager = GameObject.Find("SceneChanger").GetComponent<GameManager>();
        this.selfAnim = this.GetComponent<Animation>();
        this.voiceAudio = this.GetComponent<AudioSource>();
        this.okButton = this.transform.GetComponentInChildren<Button>();
        this.typewriter = this.GetComponentInChildren<ChatTypewriter>();

        gameManager.AddDisplayedHint(id);

        Transform trans = this.transform.Find("Container");
        Text actualText = trans.Find("ContentText").GetComponent<Text>();
        Image titleImage = trans.Find("TitleImage").GetComponent<Image>();
        Text okText = trans.Find("OKButton/Text").GetComponent<Text>();

        actualText.text = content;
        titleImage.sprite = titleSprite;
        okText.text = buttonText;
        this.voiceAudio.clip = voice;

        //Typewriter related
        float wordCount = content.Split(' ').Length;
        float typewriterDuration = wordCount / CPS;
        this.typewriter.SetDuration(typewriterDuration);

        this.callerScript = caller;

        // The button stays off until the enter clip ends, so OK cannot be pressed mid-animation.
        this.okButton.interactable = false;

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
        float animDuration = this.selfAnim.GetClip("TutorialTitledEnter").length;
        this.selfAnim.Play("TutorialTitledEnter", PlayMode.StopAll);
        // A hint without a voice line is only shown and typed.
        if (this.voiceAudio.clip)
        {
            this.voiceAudio.Play();
        }
        this.typewriter.StartTypeWriting();
        Invoke("ActivateButton", animDuration);
    }
    public void OKPressed()
    {
        this.voiceAudio.Stop();
        this.callerScript.RemoveHint(transform);
        this.callerScript.ShowNextHint();

        //Trigger destroy by animation
        this.okButton.interactable = false;
        float animDuration = this.selfAnim.GetClip("TutorialTitledExit").length;
        this.selfAnim.Play("TutorialTitledExit", PlayMode.StopAll);
        Invoke("DestroyTutorial", animDuration);
    }
}
