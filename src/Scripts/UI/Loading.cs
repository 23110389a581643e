/*
 * Resets the shared loading-spinner state, then starts an asynchronous load of the MainGame scene
 * from a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
  void Awake()
  {
    VolatileOptions.LoadingValue = 0;
    VolatileOptions.LoadingFilling = true;
  }

  void Start()
  {
    StartCoroutine(LoadLevel());
  }

  private IEnumerator LoadLevel()
  {
    AsyncOperation load = Application.LoadLevelAsync("MainGame");
    yield return load;
  }
}
