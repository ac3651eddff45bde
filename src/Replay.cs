using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Replay : MonoBehaviour
{

    public float replayDelay;
    public Material obstacleMaterial;
    public Material playerMaterial;
    public Material mapMaterial;
    bool replay = false;
    public Color[] colors;

    private void Start()
    {
        // The score text must hold a plain integer, which ScoreManagement guarantees by formatting
        // with "0"; int.Parse throws otherwise.
        string finalScore = GameObject.FindGameObjectWithTag("Score").GetComponent<Text>().text;
        if (int.Parse(finalScore) > int.Parse(PlayerPrefs.GetString("HighScore", "0")))
        {
            PlayerPrefs.SetString("HighScore", finalScore);

        };

        // Scores are stored as strings and compared as integers, so the saved value is always
        // parseable.
        string higScore = PlayerPrefs.GetString("HighScore");

        GameObject.FindGameObjectWithTag("HighScore").GetComponent<Text>().text = higScore;


        //We call the function for end of the game
        StartCoroutine(replayGame());
    }

    // Update is called once per frame
    void Update()
    {
        //if we press any key and is allowed to replay the game, destory all created obstacles, 
        if (Input.anyKey && replay)
        {
            // Materials are shared assets and their colour changes persist across scene loads, so
            // they are reset to the first three colours before reloading.
            obstacleMaterial.color = colors[0];
            playerMaterial.color = colors[1];
            mapMaterial.color = colors[2];
            //Load level again.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// Replay stays locked for replayDelay seconds so a key still held at game over does not
    /// restart at once.
    /// </summary>
    IEnumerator replayGame()
    {
        //This function waits for a certain amount of tiem of seconds and then allows to restart the game.
        yield return new WaitForSeconds(replayDelay);
        this.replay = true;
    }
}
