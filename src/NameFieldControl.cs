/*
 * Keeps the name field uppercase and free of the characters Windows forbids in file names.
 * Pressing Enter or keypad Enter submits buttonSimulated as if it were pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NameFieldControl : MonoBehaviour
{
    public Transform buttonSimulated;

	// Use this for initialization
	void Start ()
    {
        bannedChar = "/\\:*?\"<>|".ToCharArray();

        selfNameField = GetComponent<InputField>();
        selfNameField.onValueChanged.AddListener(TextChanged);
    }

    private InputField selfNameField;
    char[] bannedChar;

    private void Update()
    {
        PointerEventData pointer =
         new PointerEventData(EventSystem.current);

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            ExecuteEvents.Execute(buttonSimulated.gameObject, pointer, ExecuteEvents.submitHandler);
        }
    }

    public void TextChanged(string text)
    {
        text = text.ToUpper();

        // Only the first banned character is removed, and the caret steps back one: typing ? after
        // AB gives AB? with the caret at 3, which becomes AB with the caret at 2.
        int caretCount = selfNameField.caretPosition;

        int caretIndex = text.IndexOfAny(bannedChar);

        if (caretIndex != -1)
        {
            text = text.Remove(caretIndex, 1);
            caretCount--;
        }
        selfNameField.text = text;
        selfNameField.caretPosition = caretCount;
    }

    private void EnterInput()
    {
        print("Name Entered");

        Button selfButton = buttonSimulated.GetComponent<Button>();
    }
}
