/*
 * Three-page win screen. Start shows win01 with clip1, and each OnGameWinLast call moves from
 * win01 to win02 and from win02 to win03, each with its own sound, then from win03 returns to the
 * Main scene.
 */
using UnityEngine;

public class GameWinLast : MonoBehaviour {
    public UITexture winTexture;
    public Texture2D win01;
    public Texture2D win02;
    public Texture2D win03;
    public AudioClip clip1;
    public AudioClip clip2;
    public AudioClip clip3;
	// Use this for initialization
	void Start () {
        this.winTexture.material.mainTexture = win01;
        AudioManager.PlaySound(clip1,false);
	}
    void OnGameWinLast()
    {
        if (this.winTexture.material.mainTexture == this.win02)
        {
            this.winTexture.material.mainTexture = win03;
            AudioManager.PlaySound(clip3, false);
        }
        else if (this.winTexture.material.mainTexture == this.win03)
        {
            ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.NULL);
            Application.LoadLevel("Main");
        }
        else
        {
            // Any texture other than win02 or win03, including the starting win01, moves on to
            // win02.
            this.winTexture.material.mainTexture = win02;
            AudioManager.PlaySound(clip2, false);
        }
    }
}
