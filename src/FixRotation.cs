/*
 * Once _InitializeNickname has set the label text and the enemy object, the label copies that
 * enemy's position and scale in every LateUpdate. Before that it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixRotation : MonoBehaviour {

    Transform enemy;
    bool amIAllSetUp;

    public void _InitializeNickname(GameObject enemyGO, string name)
    {
        this.gameObject.GetComponentInChildren<Text>().text = name;

        enemy = enemyGO.transform;

        amIAllSetUp = true;
    }

	// Update is called once per frame
	void LateUpdate () {

        if (!amIAllSetUp)
            return;

        transform.localScale = enemy.localScale;
        transform.position = enemy.position;
    }
}
