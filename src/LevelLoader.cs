/*
 * Runs scene changes behind a transition. It fires the animator's Start trigger, waits
 * transitionTime seconds, loads the scene, records the new game state in GameManager and, for
 * battles, raises the battle stage. Every scene-loading entry point goes through the same
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public Animator transition;
    public float transitionTime = 2f;

    public void LoadScene(string scene, GameState gameState)
    {
        StartCoroutine(StartRoutine(scene, gameState));
    }

    IEnumerator StartRoutine(string scene, GameState gameState)
    {
        transition.SetTrigger("Start");


        yield return new WaitForSeconds(transitionTime);

        SceneManager.LoadScene(scene);

        // This runs in the same frame as the load call, before the new scene begins.
        GameManager.Instance.GameState = gameState;

        if(gameState == GameState.Battle)
        {
            GameManager.Instance.IncreaseBattleStage();
        }

    }

    #region UI_Callers
    //Main UI
    public void StartButtonCall()
    {
        StartCoroutine(StartRoutine(GameManager.BATTLE_SCENE, GameState.Battle));
    }
    #endregion

    public void ReturnToMainMenu()
    {
        StartCoroutine(StartRoutine(GameManager.MAIN_MENU, GameState.Start));
    }

    public void ExitButtonCall()
    {
        Application.Quit();
    }
}
