/*
 * Fills a score panel from shot counts and GameScene's current and best scores, and turns a shot
 * ratio into a letter grade.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scoreboard : MonoBehaviour {

    /* PUBLIC */
    public Text m_textAverageScore;
    public Text m_textPerfectStreak;
    public Text m_textTotalShots;
    public Text m_textPlayerGrade;
    public Text m_textHighScore;

    /* FUNCTIONS */

	public void Initialize (int p_shotsMade, int p_totalShots, int p_perfectStreak, int p_averageScore) {
		m_textTotalShots.text = "SHOTS MADE:\n" +  p_shotsMade + "/" + p_totalShots;
		m_textAverageScore.text = "AVERAGE SCORE:\n" + p_averageScore;
		// The grade label shows GameScene's score, not the result of GetPlayerGrade.
		m_textPlayerGrade.text = string.Empty + GameScene.instance.GetScore();
        m_textHighScore.text = string.Empty + GameScene.instance.GetBestScore();
	}

	public string GetPlayerGrade (int p_shotsMade, int p_shotsScored) {
		// With a zero second argument the float division gives infinity, which grades S+, or NaN
		// when both are zero, which fails every test and grades F-.
		float _grade = (float)p_shotsMade/(float)p_shotsScored * 100f;
		
		Debug.Log(string.Empty);
		string retVal = "A";
		// Each band needs strictly more than its bound: 7 of 10 is exactly 70, fails "> 70" and
		// gets A+.
		if(_grade > 80)
			retVal = "S+";
		else if(_grade > 75)
			retVal = "S";
		else if(_grade > 70)
			retVal = "S-";
		else if(_grade > 65)
			retVal = "A+";
		else if(_grade > 60)
			retVal = "A";
		else if(_grade > 55)
			retVal = "A-";
		else if(_grade > 50)
			retVal ="B+";
		else if(_grade > 45)
			retVal = "B";
		else if(_grade > 40)
			retVal = "C+";
		else if(_grade > 35)
			retVal = "C";
		else if(_grade > 30)
			retVal = "C-";
		else if(_grade > 25)
			retVal = "D+";
		else if(_grade > 20)
			retVal = "D";
		else if(_grade > 15)
			retVal = "D-";
		else if(_grade > 10)
			retVal = "F+";
		else if(_grade > 5)
			retVal = "F";
		else
			retVal = "F-";
		return retVal;
	}
}
