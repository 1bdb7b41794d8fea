/*
 * The heart the enemies walk toward. It starts at 200 health, updates its label and shakes the
 * main camera on every hit,
 * registers itself with its flow-field cell on the first wave through LateStart, and switches the
 * game to defeat once dead is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerStats : BuildingAbstract
{
    public Text healthText;

    // Start is called before the first frame update
    void Start()
    {
        maxHealth = 200;
        CurrentHealth = maxHealth;
        healthText.text = CurrentHealth.ToString() + " hp";
    }

    public void LateStart(){
        FlowFieldManager.Manager.map.GetCellFromWorldPos(this.gameObject.transform.position).SetTransform(this.gameObject.transform);
    }

    // Update is called once per frame
    void Update()
    {
        if(dead){
            GamePlayManager.Manager.gameState = GameStates.defeat;
        }
    }

    public override void TakeDamage(int damage){
        CurrentHealth -= damage;
        healthText.text = CurrentHealth.ToString() + " HP";
        Camera.main.GetComponent<CameraShake>().enabled = true;
    }
}
