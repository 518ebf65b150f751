/*
 * Runs the upgrade screen's chats. chatText holds one chat a line: line 0 is chapter 1's intro,
 * flat upgrade index + 1 follows each upgrade and the last line is the ending. InitChat picks a
 * line and caches the children. StartChat shows the ChatBox child and types the line through the
 * ChatTypewriter on ChatBox/ChatText at wordsPerSecond. After the typing and readingTime more
 * seconds, EndChat hides the box and hands control back to UpgradeControl.TriggerFinishChat.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatControl : MonoBehaviour {
	public TextAsset chatText;
	public float wordsPerSecond = 8;
	public float readingTime = 2;

	private GameObject chatBox;
	private Text chatLine;
	private ChatTypewriter typewriter;
	private string currentChat;

	public void InitChat(int id){
		chatBox = transform.Find("ChatBox").gameObject;
		chatLine = chatBox.transform.Find("ChatText").GetComponent<Text>();
		typewriter = chatLine.GetComponent<ChatTypewriter>();

		string[] chats = chatText.text.Split('\n');
		currentChat = chats[id];
	}

	public void StartChat(){
		// A ten-word chat at 8 words per second types in 1.25 seconds.
		float typingTime = currentChat.Split(' ').Length / wordsPerSecond;
		chatBox.SetActive(true);
		chatLine.text = currentChat;
		typewriter.SetDuration(typingTime);
		typewriter.StartTypeWriting();
		Invoke("EndChat", typingTime + readingTime);
	}

	void EndChat(){
		chatBox.SetActive(false);
		UpgradeControl.Instance.TriggerFinishChat();
	}
}
