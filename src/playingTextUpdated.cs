/*
 * Types the current level's objective one letter at a time. Update copies the growing string into
 * the Text every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class playingTextUpdated : MonoBehaviour {
   public string message;
    private string currentWord;

    public float letterPause;
    public Text myText;
   int i;


    void Start()
    {
        // levelIndex is 1-based: level 1 reads Levels[0].
        message = GameController.instance.Levels[MainMenuScript.levelIndex-1].GetComponent<LevelController>().ObjectiveText;
        i = 0;
        StartCoroutine(TypeText());
    }

    private void Update()
    {
        myText.text = currentWord;
    }

    IEnumerator TypeText()
    {
        print("TypeText Called");
        foreach (char letter in message)
        {
            
                // Waits before each letter. Ten letters at a letterPause of 0.1 take about one
                // second.
                yield return new WaitForSeconds(letterPause);
            currentWord += letter;
        }

 
        yield return 0 ;
    }

}
