/*
 * Runs the menu scene: it draws the title, the play, statistics and exit buttons, and a statistics
 * panel with the best score and a rank image. It uses GameManager's static fade fields, finishing
 * a fade-in that a previous scene began. Play starts a fade-out without the black overlay, so only
 * the buttons fade, and the play scene loads once alpha reaches 1.
 */
using UnityEngine;

public class begin : MonoBehaviour {
	float fadeTime = 0.3f;
	bool isStatistics;
	public bool selecting = true;
	public GUISkin myskin;
	public Texture2D play;
	public Texture2D statistics;
	public Texture2D quit;
	public Texture2D black;
	public Texture2D btn_seOn;
	public Texture2D btn_seOff;
	public Texture2D btn_play;
	public Texture2D btn_statistics;
	public Texture2D btn_exit;
	public Texture2D title;
	public Texture2D text_statistics;
	public Texture2D[] num;
	public Texture2D close;
	public Texture2D[] chenghao;
	// Use this for initialization
	void Start () {
		// A value of 2 means the previous scene faded fully out, so the fade-in runs here.
		if(GameManager.fadeState == 2)
			GameManager.fadeState = 0;
		// Resetting gameState here makes the play scene begin in its one-frame reset state.
		GameManager.gameState = 0;
		isStatistics = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnGUI(){
		GUI.skin = myskin;
		float margin = 0;
		float ratio = 0;
		ratio = Screen.height/ 1280.0f;
		margin = (Screen.width - 720 * ratio) / 2.0f;
		if(GameManager.fadeState == 0){//fade in
			if(Event.current.type == EventType.Repaint)
				GameManager.alpha -= (1/fadeTime)*Time.deltaTime;
			GameManager.alpha = Mathf.Clamp01(GameManager.alpha);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, GameManager.alpha);
			if(GameManager.fadeToBlack)
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),black);
			if(GameManager.alpha == 0){
				// The overlay flag is cleared once the fade-in ends, so a later fade from play
				// does not draw black.
				GameManager.fadeToBlack = false;
				GameManager.fadeState = 3;
			}
		}
		else if(GameManager.fadeState == 1){
			if(Event.current.type == EventType.Repaint)
				GameManager.alpha += (1/fadeTime)*Time.deltaTime;
			GameManager.alpha = Mathf.Clamp01(GameManager.alpha);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, GameManager.alpha);
			if(GameManager.fadeToBlack)
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),black);
			if(GameManager.alpha == 1)
				GameManager.fadeState = 2;
		}
		else if(GameManager.fadeState == 2){
			GameManager.alpha = 1;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, GameManager.alpha);
			if(GameManager.fadeToBlack)
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),black);
		}
		// The title is drawn at full opacity whatever the fade, while the controls after it use
		// 1-alpha.
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
		GUI.DrawTexture(new Rect(margin+55*ratio,250*ratio,610*ratio,130*ratio),title);
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1-GameManager.alpha);
		if(!isStatistics){
			if(GUI.Button(new Rect(margin+60*ratio,700*ratio,180*ratio,180*ratio), btn_play)){
				GameManager.fadeState = 1;
				// No black overlay: the menu buttons simply fade out while the title stays on
				// screen.
				GameManager.fadeToBlack = false;
				if(selecting == true)
					selecting = false;
			}
			if(GUI.Button(new Rect(margin+270*ratio,700*ratio,180*ratio,180*ratio), btn_statistics)){
				// The panel can open only while selecting is true, that is, before play has been
				// pressed.
				if(selecting)
					isStatistics = true;
			}
			//load the play scene once the fade has finished
			if(!selecting && GameManager.alpha == 1){
				Application.LoadLevel("play");
			}
			// Escape quits only from the main menu; while the panel is open this branch is
			// skipped.
			if(GUI.Button(new Rect(margin+480*ratio,700*ratio,180*ratio,180*ratio), btn_exit) || Input.GetKeyDown(KeyCode.Escape)){
				Application.Quit();
			}
		}else if(isStatistics){
			// Closing on the repaint, the frame's last GUI event, keeps the menu's Escape from
			// quitting on the same press.
			if(Input.GetKeyDown(KeyCode.Escape) && Event.current.type == EventType.Repaint)
				isStatistics = false;
			int highestScore = PlayerPrefs.GetInt("highestScore");
			
			int thousand = highestScore/1000;
			int hundred = (highestScore%1000)/100;
			int ten = (highestScore%100)/10;
			int one = highestScore%10;
			// Above 9999 the chenghao[4] texture stands in for both the number and the rank.
			if(highestScore > 9999){
				if(GUI.Button(new Rect(margin+63*ratio,587*ratio,80*ratio,80*ratio), close))
					isStatistics = false;
				GUI.DrawTexture(new Rect(margin+115*ratio,650*ratio,220*ratio,190*ratio),text_statistics);
				GUI.DrawTexture(new Rect(margin+335*ratio,650*ratio,270*ratio,80*ratio),chenghao[4]);
				GUI.DrawTexture(new Rect(margin+335*ratio,762*ratio,270*ratio,80*ratio),chenghao[4]);
				
				
			}else{
				if(GUI.Button(new Rect(margin+135*ratio,590*ratio,80*ratio,80*ratio), close))
					isStatistics = false;
				GUI.DrawTexture(new Rect(margin+180*ratio,650*ratio,220*ratio,190*ratio),text_statistics);
			
				// The rank image follows the digit count: 1 digit uses chenghao[0], 2 use [1], 3
				// use [2] and 4 use [3]. For a best score of 357 it draws 3, 5 and 7 with
				// chenghao[2].
				if(highestScore > 999){
					GUI.DrawTexture(new Rect(margin+400*ratio,665*ratio,40*ratio,50*ratio),num[thousand]);
					GUI.DrawTexture(new Rect(margin+440*ratio,665*ratio,40*ratio,50*ratio),num[hundred]);
					GUI.DrawTexture(new Rect(margin+480*ratio,665*ratio,40*ratio,50*ratio),num[ten]);
					GUI.DrawTexture(new Rect(margin+520*ratio,665*ratio,40*ratio,50*ratio),num[one]);
					GUI.DrawTexture(new Rect(margin+400*ratio,760*ratio,140*ratio,80*ratio),chenghao[3]);
				}else if(highestScore >99){
					GUI.DrawTexture(new Rect(margin+400*ratio,665*ratio,40*ratio,50*ratio),num[hundred]);
					GUI.DrawTexture(new Rect(margin+440*ratio,665*ratio,40*ratio,50*ratio),num[ten]);
					GUI.DrawTexture(new Rect(margin+480*ratio,665*ratio,40*ratio,50*ratio),num[one]);
					GUI.DrawTexture(new Rect(margin+400*ratio,760*ratio,140*ratio,80*ratio),chenghao[2]);
				}else if(highestScore > 9){
					GUI.DrawTexture(new Rect(margin+400*ratio,665*ratio,40*ratio,50*ratio),num[ten]);
					GUI.DrawTexture(new Rect(margin+440*ratio,665*ratio,40*ratio,50*ratio),num[one]);
					GUI.DrawTexture(new Rect(margin+400*ratio,760*ratio,140*ratio,80*ratio),chenghao[1]);
				}else if(highestScore >= 0){
					GUI.DrawTexture(new Rect(margin+400*ratio,665*ratio,40*ratio,50*ratio),num[one]);
					GUI.DrawTexture(new Rect(margin+400*ratio,760*ratio,140*ratio,80*ratio),chenghao[0]);
				}
				
				
			}
		}
	}
}
