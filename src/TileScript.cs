/*
 * Moves one tile each frame and deactivates it below y = -6.5, which lets an object pool reuse it.
 * In scene 0 tiles only drift down by 0.1 per frame; in other scenes they move by
 * GameManager.speed, crack and fade while pressed, and a tile whose integer tag appears in
 * GameManager.colorTagArray scores when tapped or ends the game if it leaves untapped.
 */
using UnityEngine;

public class TileScript : MonoBehaviour {
	
	private int mouseDownTimes;
	private bool tapped;
	
	// Use this for initialization
	void OnEnable(){
		// Pooled tiles are re-enabled rather than recreated, so the tapped flag and cracked sprite
		// from their last use are reset here.
		if (Application.loadedLevel != 0) {
			tapped = false;
			gameObject.GetComponent<SpriteRenderer> ().sprite = GameManager.normalTile;
		}
	}
	
	void OnDisable() {
		// Resetting the counter on disable lets a reused tile accept one press again.
		mouseDownTimes = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.loadedLevel != 0) {
			transform.Translate (0, GameManager.speed, 0);
			if (UIFunctions.mode == "Color") {
				// In Color mode, passing below the active barrier counts as handled, so this tile
				// cannot end the game when it leaves.
				if (gameObject.transform.position.y < GameManager.barrierTransform.transform.position.y && GameManager.barrierTransform.activeSelf) {
					tapped = true;
				}
			}
			if (gameObject.transform.position.y < -6.5) {
				int currentTileColorLocal = System.Convert.ToInt32 (gameObject.tag);
				for (int l = 0; l < GameManager.colorTagArray.Length; l++) {
					if (currentTileColorLocal == GameManager.colorTagArray [l]) {
						if(!tapped){
							GameManager.gameOver = true;
						}
					}
				}
				gameObject.SetActive (false);
			}
		} else {
			transform.Translate(0, -0.1f, 0);
			if(gameObject.transform.position.y < -6.5){
				gameObject.SetActive(false);
			}
		}
	}
	
	void OnMouseDown() {
		if (Application.loadedLevel != 0 && mouseDownTimes == 0 && !GameManager.gameOver) {
			// Integer Random.Range excludes its maximum, so i is 0, 1 or 2, one value per cracked
			// sprite.
			int i = Random.Range (0, 3);
			if (i == 0) {
				gameObject.GetComponent<SpriteRenderer> ().sprite = GameManager.crackedTile1;
			}
			if (i == 1) {
				gameObject.GetComponent<SpriteRenderer> ().sprite = GameManager.crackedTile2;
			}
			if (i == 2) {
				gameObject.GetComponent<SpriteRenderer> ().sprite = GameManager.crackedTile3;
			}
			tapped = true;
			mouseDownTimes ++;
			bool goodTile = false;
			// Alpha drops by 0.5 here and OnMouseUp adds it back: 1 becomes 0.5, then 1 again.
			gameObject.GetComponent<SpriteRenderer>().color = new Color (gameObject.GetComponent<SpriteRenderer>().color.r,
			                                                            gameObject.GetComponent<SpriteRenderer>().color.g,
			                                                            gameObject.GetComponent<SpriteRenderer>().color.b,
			                                                            gameObject.GetComponent<SpriteRenderer>().color.a - 0.5f);
			for (int i2 = 0; i2 < GameManager.colorTagArray.Length; i2++) {
				if (GameManager.colorTagArray [i2] == System.Convert.ToInt32 (gameObject.tag)) {
					tapped = true;
					GameManager.ScoreIncrement ();
					goodTile = true;
				}
			}
			if (!goodTile) {
				goodTile = false;
				GameManager.gameOver = true;
			}
		}
	}
	
	void OnMouseUp() {
		if (Application.loadedLevel != 0) {
			if (gameObject.GetComponent<SpriteRenderer> ().color.a < 1) {
				gameObject.GetComponent<SpriteRenderer> ().color = new Color (gameObject.GetComponent<SpriteRenderer> ().color.r,
				                                                             gameObject.GetComponent<SpriteRenderer> ().color.g,
				                                                             gameObject.GetComponent<SpriteRenderer> ().color.b,
				                                                             gameObject.GetComponent<SpriteRenderer> ().color.a + 0.5f);
			}
		}
	}
}
