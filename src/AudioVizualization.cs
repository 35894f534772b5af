/*
 * Spawns fifty bar objects under this transform and, each frame, stretches their heights to follow
 * the audio spectrum.
 */
using UnityEngine;

public class AudioVizualization : MonoBehaviour
{
    public GameObject Vizualization;

    public GameObject[] cubes;
    private int numberObj = 50;
    // Use this for initialization
    void Start()
    {
        cubes = new GameObject[numberObj];
        for (int i = 0; i < numberObj; i++)
        {
            cubes[i] = Instantiate(Vizualization);
            cubes[i].transform.SetParent(this.transform, false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only the first 50 of 1024 bins, the lowest frequencies, are shown; bar height is
        // magnitude times 20, so 0.05 gives 1.
        float[] spectrum = AudioListener.GetSpectrumData(1024, 0, FFTWindow.Hamming);
        for (int i = 0; i < numberObj; i++)
            {
                Vector3 previousScale = cubes[i].transform.localScale;
                previousScale.y = spectrum[i] * 20;
                cubes[i].transform.localScale = previousScale;
            }
    }
}
