/*
 * Writes the playing audio's spectrum to a tab-separated text file under persistentDataPath. Start
 * opens the file, overwriting any earlier one, and writes the header. While audioSource plays,
 * Update samples roughly every logInterval seconds, folds the 512 FFT bins into 8 bands and
 * appends one line with the time and the band values. The file is closed on quit or destroy.
 */
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;

public class SpectrumLogger : MonoBehaviour
{
    public AudioSource audioSource;
    public string fileName = "spectrum_data.txt";
    public float logInterval = 0.1f; // Log every 100ms
    public float scaleMultiplier = 10f; // x10 to your data

    /// <summary>
    /// 512 is a power of two, as GetSpectrumData requires.
    /// </summary>
    private float[] spectrum = new float[512];
    private float[] freqBand = new float[8];
    private float timer;
    private StreamWriter writer;
    private StringBuilder dataBuilder = new StringBuilder();

    void Start()
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        writer = new StreamWriter(path, false);
        writer.WriteLine("Time\tBand1(x10)\tBand2(x10)\tBand3(x10)\tBand4(x10)\tBand5(x10)\tBand6(x10)\tBand7(x10)\tBand8(x10)");
        Debug.Log("Logging to: " + path);
    }

    void Update()
    {
        if (!audioSource.isPlaying) return;

        // The timer advances only while the source plays and resets to 0, so any overshoot past
        // logInterval is dropped.
        timer += Time.deltaTime;
        if (timer >= logInterval)
        {
            timer = 0;
            LogSpectrumData();
        }
    }

    void LogSpectrumData()
    {
        GetSpectrumData();
        CreateFrequencyBands();

        dataBuilder.Clear();
        // Each line starts with the seconds since level load to two decimals; band values follow
        // with six.
        dataBuilder.Append(Time.timeSinceLevelLoad.ToString("F2"));

        for (int i = 0; i < 8; i++)
        {
            // The band values were already scaled by scaleMultiplier in CreateFrequencyBands, and
            // this multiplies by 10 again. With the default of 10, the written value is 100 times
            // the band average.
            dataBuilder.Append("\t" + (freqBand[i] * 10f).ToString("F6")); // x10
        }

        writer.WriteLine(dataBuilder.ToString());
    }

    void GetSpectrumData()
    {
        // Reads channel 0 with a Blackman window into the 512-bin buffer.
        audioSource.GetSpectrumData(spectrum, 0, FFTWindow.Blackman);
    }

    void CreateFrequencyBands()
    {
        int count = 0;

        for (int i = 0; i < 8; i++)
        {
            float sum = 0;
            // The band sizes are 2, 4, 8 and so on up to 256 bins. The last band gets 2 more, so
            // the eight bands cover 510 + 2 = 512 bins with none left over.
            int sampleCount = (int)Mathf.Pow(2, i) * 2;

            if (i == 7) sampleCount += 2;

            for (int j = 0; j < sampleCount && count < spectrum.Length; j++, count++)
            {
                // Each bin is weighted by its index plus one, so higher bins count more.
                sum += spectrum[count] * (count + 1);
            }

            if (sampleCount > 0)
            {
                // The band value is the weighted average over its bins times scaleMultiplier.
                freqBand[i] = (sum / sampleCount) * scaleMultiplier;
            }
        }
    }

    /// <summary>
    /// The writer is flushed only here and at destroy, so lines written before an unclean exit can
    /// be lost.
    /// </summary>
    void OnApplicationQuit()
    {
        if (writer != null)
        {
            writer.Flush();
            writer.Close();
            Debug.Log("Spectrum data saved");
        }
    }

    /// <summary>
    /// Closes the file when the logger goes before quitting; after OnApplicationQuit it does nothing.
    /// </summary>
    void OnDestroy()
    {
        if (writer != null)
        {
            writer.Close();
        }
    }
}
