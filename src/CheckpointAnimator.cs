/*
 * Animates checkpoint arrows by cycling the material's main texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckpointAnimator : MonoBehaviour {
    public Texture[] allTextures;
    public Material ArrowsMaterial;
    // Use this for initialization
    void Start () {

        StartCoroutine(ChangeTexture());
	}

    IEnumerator ChangeTexture()
    {
        int timer = 0;
        while (true)
        {
            // Uses only the first three textures, stepping each quarter real-time second: timers
            // 0..3 show 0,1,2,0.
            ArrowsMaterial.mainTexture = allTextures[timer % 3];
            timer++;
           
            yield return new WaitForSecondsRealtime(.25f);
        }
    }

}
