using UnityEngine;

/// <summary>
/// 挂在音效物体上，延迟若干采样（44100 一秒）后播放同一物体上的 AudioSource。
/// </summary>
public class SoundController : MonoBehaviour
{
    public void Play(ulong delay)
    {
        GetComponent<AudioSource>().Play(delay);
    }
}
