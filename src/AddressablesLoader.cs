/*
 * Loads Addressable scenes in single mode, either without waiting, with a log when done, or
 * through a coroutine that copies load progress into loadingSlider each frame. The last instance
 * to run Awake becomes the static access point other scripts call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AddressablesLoader : MonoBehaviour
{
    public Slider loadingSlider;
    public static AddressablesLoader instance;

    private void Awake()
    {
        instance = this;
    }

    public void LoadScene(string address)
    {
        Addressables.LoadSceneAsync(address, LoadSceneMode.Single, true).Completed += OnSceneLoad;
    }

    public void LoadLY(string address)
    {
        StartCoroutine(LoadLobby(address));
    }

    public IEnumerator LoadLobby(string address)
    {
        var handle = Addressables.LoadSceneAsync(address, LoadSceneMode.Single, true);
        while (!handle.IsDone)
        {
            // PercentComplete is a fraction from 0 to 1 and is written as-is, so the slider's
            // range has to match it.
            loadingSlider.value = handle.PercentComplete;
            yield return null;
        }
    }

    private void OnSceneLoad(AsyncOperationHandle<SceneInstance> item)
    {
        Debug.Log("Scene loaded" + item.Result.Scene.name);
    }
}
