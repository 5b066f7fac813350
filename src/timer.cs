/*
 * Counts play time in seconds and shows it as hours, minutes, seconds and milliseconds. It saves
 * the value by writing a temp file that is then moved over Timer.txt.
 */
using TMPro;
using UnityEngine;

public class timer : SaveableObject
{
    [SerializeField] private TMP_Text display;
    public double time;

    public override void load(string folder)
    {
        // If the file is missing or cannot be parsed, the current value is left unchanged.
        try
        {
            string timeText = System.IO.File.ReadAllText(Application.persistentDataPath + folder + "/Timer.txt");
            time = double.Parse(timeText);
        }
        catch
        {
            Debug.Log("Timer data not found");
        }      
    }

    public override void save(string folder)
    {
        string timeText = time.ToString();
        System.IO.File.WriteAllText(Application.persistentDataPath + folder + "/tempTimer.txt", timeText);
        System.IO.File.Delete(Application.persistentDataPath + folder + "/Timer.txt");
        System.IO.File.Move(Application.persistentDataPath + folder + "/tempTimer.txt", Application.persistentDataPath + folder + "/Timer.txt");
    }

    private void Update()
    {
        // Time advances only while the game is unpaused, and by unscaled delta, so slowed time
        // does not slow the count.
        if(Time.timeScale != 0)
        {
            time += Time.unscaledDeltaTime;
        }
        // Example: 3725.5 seconds gives 1h 02m 05s 500ms.
        float hours = (int) (time/3600);
        float seconds = (int) (time % 60);
        float minutes = (int) (time/60) % 60;
        float milliseconds = (int) (time*1000) % 1000;

        display.text = hours.ToString() + "h " + minutes.ToString("00") + "m " + seconds.ToString("00") + "s " + milliseconds.ToString("000") + "ms";
    }
}
