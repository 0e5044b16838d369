/*
 * Waits three seconds after the scene starts, then loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LogoScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(ChangeScenes());
	}
	
	IEnumerator ChangeScenes()
	{
		yield return new WaitForSeconds(3f);
		SceneManager.LoadScene(1);
	}
}
