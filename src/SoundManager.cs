using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public GameObject muteImage;
    private bool mute;

    // Start is called before the first frame update
    void Start()
    {

        if (!PlayerPrefs.HasKey("SoundMuted"))
        {
            PlayerPrefs.SetInt("SoundMuted", 0);
        }
        // Stored as 0 or 1; a missing key is written as 0, so sound starts unmuted.
        mute = System.Convert.ToBoolean(PlayerPrefs.GetInt("SoundMuted"));
    }

    // Update is called once per frame
    void Update()
    {
        muteImage.SetActive(mute);
        GetComponent<AudioSource>().mute = mute;
        
    }
    public void muteUnmute()
    {
        mute = !mute;
        PlayerPrefs.SetInt("SoundMuted", System.Convert.ToInt16(mute));
    }
}
