/*
 * Runs the play scene as a state machine on the static gameState: 0 resets the score, 1 spawns
 * obstacles, 2 pauses and 3 shows the game-over panel. Update advances that state, and OnGUI draws
 * the fade, the score, the pause menu and the game-over panel. The static fields are shared with
 * the menu script, the player script and the obstacle scripts, which read gameState and change
 * score and gameState. A second state machine on fadeState (0 fading in, 1 fading out, 2 held
 * dark, 3 idle) moves alpha, and the UI is drawn at 1-alpha so it fades opposite the overlay. A
 * scene change is requested by setting fadeState to 1 and clearing selecting, and the load happens
 * only once alpha reaches 1.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Static, so it keeps its value across scene loads; the player's collision handler sets it to
	/// 3.
	/// </summary>
	public static int gameState;
	/// <summary>
	/// Raised by the player's score-line trigger; it is cast to int when stored as the best score.
	/// </summary>
	public static long score;
	public double timer;
	public GameObject[] obstacle;
	public static bool fadeToBlack;
	public Texture2D black;
	public static float alpha;
	float fadeTime = 0.3f;
	/// <summary>
	/// Starts at 3 (idle). A value of 2 left over from the previous scene is turned into a fade-in
	/// by Start.
	/// </summary>
	public static int fadeState = 3;
	/// <summary>
	/// Stays true until a leave button is pressed; together with alpha reaching 1 it gates the
	/// scene load.
	/// </summary>
	public bool selecting = true;
	/// <summary>
	/// Build index loaded after the fade: 0 for exit and 1 for retry.
	/// </summary>
	public int selectedLevelNum;
	/// <summary>
	/// Digit textures indexed by digit value, so this array needs ten entries, 0 to 9.
	/// </summary>
	public Texture2D[] num;
	public Texture2D btn_seOn;
	public Texture2D btn_seOff;
	public Texture2D btn_pause;
	public Texture2D btn_retry;
	public Texture2D btn_exit;
	public Texture2D btn_play;
	public Texture2D text;
	/// <summary>
	/// Drawn in place of the digits once a score passes 9999.
	/// </summary>
	public Texture2D chaoshen;
	public GUISkin myskin;
	// Use this for initialization
	void Start () {
		// The previous scene ended fully faded (state 2), so this one starts by fading back in
		// from alpha 1.
		if(fadeState == 2)
			fadeState = 0;
		// Pause sets timeScale to 0, and it is global engine state, so it is reset here to let the
		// new round run.
		Time.timeScale = 1;
		gameState = 0;
		// With the timer at 0, the first play frame spawns an obstacle at once.
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		//test
		if(Input.GetKeyDown(KeyCode.A)){
			alpha = 1;
			fadeState = 0;
		}
		if(Input.GetKeyDown(KeyCode.B)){
			alpha = 0;
			fadeState = 1;
		}
		
		// State 0 lasts a single frame: it clears the score and moves straight on to play.
		if(gameState == 0){
			score = 0;
			gameState = 1;
		}
		//play
		else if(gameState == 1){
			timer -= 1*Time.deltaTime;
			if(timer <= 0){
				// One obstacle every 2 seconds at z 28. Obstacles move at 5 per second and are
				// destroyed at z ≤ -7.8, so each one lives about (28+7.8)/5 ≈ 7.2 s.
				CreatObstacle(28);
				timer = 2;
			}
		}
		//pause
		else if(gameState == 2){
			
		}
		//gameOver
		else if(gameState == 3)
		{
			// Checked every frame in state 3; GetInt returns 0 when the key is missing, so the
			// first finished round is always stored.
			if(score > PlayerPrefs.GetInt("highestScore"))
				PlayerPrefs.SetInt("highestScore",(int) score);
		}
	}
	void OnGUI(){
		GUI.skin = myskin;
		float margin = 0;
		float ratio = 0;
		// The layout is designed for 720x1280 and scaled by height. For a 1440x1920 screen the
		// ratio is 1.5 and the margin is (1440-1080)/2 = 180, which centres the 720-wide column.
		ratio = Screen.height/ 1280.0f;
		margin = (Screen.width - 720 * ratio) / 2.0f;
		if(fadeState == 0){//fade in
			// With fadeTime 0.3 alpha moves by about 3.33 per second, so a full fade takes 0.3 s; it
			// steps on the repaint alone, as OnGUI runs for each event of a frame.
			// Clamping keeps alpha in 0..1 so the exact == 0 and == 1 checks below can be reached.
			if(Event.current.type == EventType.Repaint)
				alpha -=  (1/fadeTime)* Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			if(fadeToBlack)
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),black);
			if(alpha == 0)
				fadeState = 3;
		}
		else if(fadeState == 1){
			if(Event.current.type == EventType.Repaint)
				alpha += (1/fadeTime)* Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			if(fadeToBlack)
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),black);
			if(alpha == 1)
				fadeState = 2;
		}
		else if(fadeState == 2){
			alpha = 1;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			if(fadeToBlack)
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),black);
		}
		
		// The UI is drawn at 1-alpha, so buttons and digits disappear as the black overlay
		// appears.
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1-alpha);
		int thousand = 0;
		int hundred = 0;
		int ten = 0;
		int one = 0;
		// The digits are split out only up to 9999; above that the digit variables stay 0 and the
		// game-over panel draws the chaoshen texture instead. For 2047 this gives 2, 0, 4 and 7.
		if(score <= 9999){
			thousand = (int)(score/1000);
			hundred = (int)((score%1000)/100);
			ten = (int)((score%100)/10);
			one = (int)(score%10);
			
			// Each digit is 80 units wide, so the group starts at minus half its width (160, 120,
			// 80 or 40) to stay centred.
			if(score>999){
				GUI.DrawTexture(new Rect(Screen.width/2 - 160*ratio,30*ratio,80*ratio,100*ratio),num[thousand]);
				GUI.DrawTexture(new Rect(Screen.width/2 - 80*ratio,30*ratio,80*ratio,100*ratio),num[hundred]);
				GUI.DrawTexture(new Rect(Screen.width/2,30*ratio,80*ratio,100*ratio),num[ten]);
				GUI.DrawTexture(new Rect(Screen.width/2 + 80*ratio,30*ratio,80*ratio,100*ratio),num[one]);
			}else if(score > 99){
				GUI.DrawTexture(new Rect(Screen.width/2 - 120*ratio,30*ratio,80*ratio,100*ratio),num[hundred]);
				GUI.DrawTexture(new Rect(Screen.width/2 - 40*ratio,30*ratio,80*ratio,100*ratio),num[ten]);
				GUI.DrawTexture(new Rect(Screen.width/2 + 40*ratio,30*ratio,80*ratio,100*ratio),num[one]);
			}else if(score >9){
				GUI.DrawTexture(new Rect(Screen.width/2 - 80*ratio,30*ratio,80*ratio,100*ratio),num[ten]);
				GUI.DrawTexture(new Rect(Screen.width/2,30*ratio,80*ratio,100*ratio),num[one]);
			}else{
				GUI.DrawTexture(new Rect(Screen.width/2 - 40*ratio,30*ratio,80*ratio,100*ratio),num[one]);
			}
		}else{
			GUI.DrawTexture (new Rect(Screen.width/2 - 168.75f*ratio, 20*ratio, 337.5f*ratio, 100*ratio), chaoshen);
		}
		//StartGUI
		if(gameState == 1){
			// The 160-unit square in the top-right corner is the pause button; the player script
			// ignores touches there.
			if(GUI.Button(new Rect(Screen.width-160*ratio,0*ratio,160*ratio,160*ratio), btn_pause) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)){
				Time.timeScale = 0;
				gameState = 2;
			}
		}
		//pauseGUI
		else if(gameState == 2){
			// A stored "se" of 0 means sound is on. The button shows the current setting and flips
			// it when clicked.
			if(PlayerPrefs.GetInt("se") == 0){
				if(GUI.Button(new Rect(Screen.width-160*ratio,0*ratio,160*ratio,160*ratio), btn_seOn))
					PlayerPrefs.SetInt ("se",1);
			}else{
				if(GUI.Button(new Rect(Screen.width-160*ratio,0*ratio,160*ratio,160*ratio), btn_seOff))
					PlayerPrefs.SetInt ("se",0);
			}
			
			if(GUI.Button(new Rect(margin+130*ratio,600*ratio,180*ratio,180*ratio), btn_play)){
				Time.timeScale = 1;
				gameState = 1;
			}
			if(GUI.Button(new Rect(margin+410*ratio,600*ratio,180*ratio,180*ratio), btn_exit)){
				transform.parent = null;
				Time.timeScale = 1;
				fadeToBlack = true;
				fadeState = 1;
				selecting = false;
				selectedLevelNum = 0;
			}
			// Fade state 1 raises alpha one repaint at a time, so the load fires on the first
			// OnGUI call after alpha is clamped to 1.
			if(!selecting && alpha == 1){
				Application.LoadLevel(selectedLevelNum);		
			}
		}
		//over
		else if(gameState == 3){
			int highestScore = PlayerPrefs.GetInt("highestScore");
			
			int highestThousand = highestScore/1000;
			int highestHundred = (highestScore%1000)/100;
			int highestTen = (highestScore%100)/10;
			int highestOne = highestScore%10;
			// A best score above 9999 shifts the panel left and draws chaoshen for the best score.
			// The current score is still drawn in digits when it has four or fewer.
			if(highestScore > 9999){
				GUI.DrawTexture(new Rect(margin+110*ratio,500*ratio,230*ratio,180*ratio), text);
				GUI.DrawTexture(new Rect(margin+340*ratio,604*ratio,270*ratio,80*ratio),chaoshen);

				if (score > 9999)
					GUI.DrawTexture (new Rect (margin+340*ratio,492*ratio,270*ratio,80*ratio), chaoshen);
				else if (score > 999) {
					GUI.DrawTexture (new Rect (margin+340*ratio,507*ratio,40*ratio,50*ratio), num [thousand]);
					GUI.DrawTexture (new Rect (margin+380*ratio,507*ratio,40*ratio,50*ratio), num [hundred]);
					GUI.DrawTexture (new Rect (margin+420*ratio,507*ratio,40*ratio,50*ratio), num [ten]);
					GUI.DrawTexture (new Rect (margin+460*ratio,507*ratio,40*ratio,50*ratio), num [one]);
				} else if (score > 99) {
					GUI.DrawTexture (new Rect (margin+340*ratio,507*ratio,40*ratio,50*ratio), num [hundred]);
					GUI.DrawTexture (new Rect (margin+380*ratio,507*ratio,40*ratio,50*ratio), num [ten]);
					GUI.DrawTexture (new Rect (margin+420*ratio,507*ratio,40*ratio,50*ratio), num [one]);
				} else if (score > 9) {
					GUI.DrawTexture (new Rect (margin+340*ratio,507*ratio,40*ratio,50*ratio), num [ten]);
					GUI.DrawTexture (new Rect (margin+380*ratio,507*ratio,40*ratio,50*ratio), num [one]);
				} else if (score >= 0) {
					GUI.DrawTexture (new Rect (margin+340*ratio,507*ratio,40*ratio,50*ratio), num [one]);
				}
			}else{
				GUI.DrawTexture(new Rect(margin+185*ratio,500*ratio,230*ratio,180*ratio), text);
			
				if(score > 999){
					GUI.DrawTexture(new Rect(margin+415*ratio,507*ratio,40*ratio,50*ratio),num[thousand]);
					GUI.DrawTexture(new Rect(margin+455*ratio,507*ratio,40*ratio,50*ratio),num[hundred]);
					GUI.DrawTexture(new Rect(margin+495*ratio,507*ratio,40*ratio,50*ratio),num[ten]);
					GUI.DrawTexture(new Rect(margin+535*ratio,507*ratio,40*ratio,50*ratio),num[one]);
				}else if(score >99){
					GUI.DrawTexture(new Rect(margin+415*ratio,507*ratio,40*ratio,50*ratio),num[hundred]);
					GUI.DrawTexture(new Rect(margin+455*ratio,507*ratio,40*ratio,50*ratio),num[ten]);
					GUI.DrawTexture(new Rect(margin+495*ratio,507*ratio,40*ratio,50*ratio),num[one]);
				}else if(score > 9){
					GUI.DrawTexture(new Rect(margin+415*ratio,507*ratio,40*ratio,50*ratio),num[ten]);
					GUI.DrawTexture(new Rect(margin+455*ratio,507*ratio,40*ratio,50*ratio),num[one]);
				}else if(score >= 0){
					GUI.DrawTexture(new Rect(margin+415*ratio,507*ratio,40*ratio,50*ratio),num[one]);
				}
				
				if(highestScore > 999){
					GUI.DrawTexture(new Rect(margin+415*ratio,619*ratio,40*ratio,50*ratio),num[highestThousand]);
					GUI.DrawTexture(new Rect(margin+455*ratio,619*ratio,40*ratio,50*ratio),num[highestHundred]);
					GUI.DrawTexture(new Rect(margin+495*ratio,619*ratio,40*ratio,50*ratio),num[highestTen]);
					GUI.DrawTexture(new Rect(margin+535*ratio,619*ratio,40*ratio,50*ratio),num[highestOne]);
				}else if(highestScore >99){
					GUI.DrawTexture(new Rect(margin+415*ratio,619*ratio,40*ratio,50*ratio),num[highestHundred]);
					GUI.DrawTexture(new Rect(margin+455*ratio,619*ratio,40*ratio,50*ratio),num[highestTen]);
					GUI.DrawTexture(new Rect(margin+495*ratio,619*ratio,40*ratio,50*ratio),num[highestOne]);
				}else if(highestScore > 9){
					GUI.DrawTexture(new Rect(margin+415*ratio,619*ratio,40*ratio,50*ratio),num[highestTen]);
					GUI.DrawTexture(new Rect(margin+455*ratio,619*ratio,40*ratio,50*ratio),num[highestOne]);
				}else if(highestScore >= 0){
					GUI.DrawTexture(new Rect(margin+415*ratio,619*ratio,40*ratio,50*ratio),num[highestOne]);
				}
			}
			// Retry reloads build index 1 and exit returns to index 0; both wait for the fade
			// before the load at the end of this block.
			if(GUI.Button(new Rect(margin+130*ratio,800*ratio,180*ratio,180*ratio), btn_retry)){
				fadeToBlack = true;
				fadeState = 1;
				selecting = false;
				selectedLevelNum = 1;
			}
			if(GUI.Button(new Rect(margin+410*ratio,800*ratio,180*ratio,180*ratio), btn_exit)){
				fadeToBlack = true;
				fadeState = 1;
				selecting = false;
				selectedLevelNum = 0;
			}
			if(!selecting && alpha == 1){
				Application.LoadLevel(selectedLevelNum);		
			}
		}
	}
	
	/// <summary>
	/// Places a random obstacle prefab at x 0, at a random height from 1.5 to 7.5, at depth z. The
	/// integer Random.Range(0, 2) yields 0 or 1, so below a score of 10 only the first prefab
	/// appears, and from 10 on the array needs at least two entries.
	/// </summary>
	public void CreatObstacle(float z){
		float height;
		height = Random.Range(1.5f,7.5f);
		int obNum;
		if(score < 10)
			obNum = 0;
		else
			obNum = Random.Range (0, 2);
		Instantiate(obstacle[obNum].transform,new Vector3(0,height,z),obstacle[obNum].transform.rotation);
	}
}
