/*
 * Holds login and lobby audio clips plus one shared AudioSource. Awake stores the latest instance
 * in a static field so other scripts can reach them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Audio_Animation : MonoBehaviour
{
    [System.Serializable]
    public struct login_S
    {
        public AudioClip button, login_sound;
    }
    [System.Serializable]
    public struct lobby_S
    {
        public AudioClip button, welcome_sound;
    }

    public static Audio_Animation instance;
    public AudioSource gameSound;

    public login_S login_Scene;
    public lobby_S lobby_Scene;

    private void Awake()
    {
        instance = this;
    }

   
}
