/*
 * Fills the highscore screen from the XML score file. It reads all PlayerScore entries, sorts them
 * highest first and lists at most the top ten as numbered lines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class HighscoreManager : MonoBehaviour {
    public Text _HighscoreText;
    
    //Pfade des Highscore:
    public static string _HighscorePath = "Scores.xml";

    PlayerScore[] scoreArr = new PlayerScore[10];

    void Start(){
        // The text is cleared first, so without a score file the list stays empty.
        _HighscoreText.text = "";
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<PlayerScore>));

        if (File.Exists(_HighscorePath)) {
            using (FileStream fs = new FileStream(
                _HighscorePath,
                FileMode.Open,
                FileAccess.Read
            )) {
                XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                List<PlayerScore> temp = (List<PlayerScore>)xmlSerializer.Deserialize(reader);
                temp.Sort();

                int count = temp.Count;

                // With 14 stored entries, only the first 10 after sorting are shown.
                if (count > 10) {
                    count = 10;
                }

                for (int i = 0; i < count; i++) {
                    // A line reads "\n 1. name: 120 Points \n", using PlayerScore.ToString.
                    _HighscoreText.text += string.Format("\n {0}. {1} \n", i + 1, temp[i].ToString());
                }
            }
        }
    }
}
