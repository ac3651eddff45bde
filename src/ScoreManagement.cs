/*
 * Shows the player's z position divided by five as the score each frame; above 300 it recolours
 * the obstacle, player and map materials, camera background and fog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManagement : MonoBehaviour
{
    private GameObject player;
    public Text score;
    public Material obstacleMaterial;
    public Material playerMaterial;
    public Material mapMaterial;
    private GameObject camera;
    public Color[] colors;


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        // A z of 1502 gives 300.4, shown as "300", which does not yet pass the check below.
        float currentScore = (player.transform.position.z / 5);
        this.score.text = currentScore.ToString("0");

        if (int.Parse(this.score.text) > 300)
        {
           obstacleMaterial.color = colors[0];
            playerMaterial.color = colors[1];
            mapMaterial.color = colors[2];
            // colors needs at least four entries.
            camera.GetComponent<Camera>().backgroundColor = colors[3];
            RenderSettings.fogColor = colors[3];

        }
    }
}
