/*
 * Keeps the UI canvas reference resolution and the main camera matched to the screen orientation.
 * In level 1 it sets the canvas to 640x1136 in portrait or 1136x640 otherwise and pins the camera
 * at y zero. On each unpaused frame it eases the orthographic size toward a target chosen by
 * orientation and by whether the car is dead, and pausing turns autorotation off. Every other
 * level is forced to portrait with autorotation off.
 */
using UnityEngine;

public class screenscale : MonoBehaviour {
	private CarController car;
	private _game_value _game_value;
    private void Start(){
		// Both lookups are guarded, but Update in level 1 reads the cached _game_value and car
		// without checks, so it relies on both objects existing at Start.
		if(GameObject.Find("_game_value")){
			_game_value = GameObject.Find("_game_value").GetComponent<_game_value>();
		}
		if(GameObject.Find("player")){
			car = GameObject.Find("player").GetComponent<CarController>();
		}

        // loadedLevel is the build index; level 1 handles both orientations, while other levels
        // only set the portrait resolution.
        if(Application.loadedLevel == 1){
            if(Screen.orientation == ScreenOrientation.Portrait){
				GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(640,1136);
				
				GameObject.Find("Main Camera").transform.position = new Vector3(GameObject.Find("Main Camera").transform.position.x, 0, GameObject.Find("Main Camera").transform.position.z);
			}else{
				GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(1136,640);

				GameObject.Find("Main Camera").transform.position = new Vector3(GameObject.Find("Main Camera").transform.position.x, 0, GameObject.Find("Main Camera").transform.position.z);
			}
		}else{
            if(Screen.orientation == ScreenOrientation.Portrait){
				GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(640,1136);
			}
        }
    }

    private void Update(){
		if(Application.loadedLevel == 1){
	        if(!_game_value.paused){
				// The targets are 16.25 for portrait alive, 10 for portrait dead, 9.15 for
				// landscape alive and 6 for landscape dead, all at the same rate.
				if(Screen.orientation == ScreenOrientation.Portrait){

					if(car.dead == false){
	    				GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(640,1136);
	    				
						// Eases 1.25% of the remaining gap per frame: from 10 toward 16.25 the
						// first frame adds about 0.078, and the overall speed follows the frame
						// rate.
						GameObject.Find("Main Camera").camera.orthographicSize = Mathf.Lerp(GameObject.Find("Main Camera").camera.orthographicSize, 16.25f, 0.0125f);

						GameObject.Find("Main Camera").transform.position = new Vector3(GameObject.Find("Main Camera").transform.position.x, 0, GameObject.Find("Main Camera").transform.position.z);
					}else{
						GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(640,1136);
						
						GameObject.Find("Main Camera").camera.orthographicSize = Mathf.Lerp(GameObject.Find("Main Camera").camera.orthographicSize, 10f, 0.0125f);

						GameObject.Find("Main Camera").transform.position = new Vector3(GameObject.Find("Main Camera").transform.position.x, 0, GameObject.Find("Main Camera").transform.position.z);
					}
				}else{
					if(car.dead == false){
						GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(1136,640);
						
						GameObject.Find("Main Camera").camera.orthographicSize = Mathf.Lerp(GameObject.Find("Main Camera").camera.orthographicSize, 9.15f, 0.0125f);

						GameObject.Find("Main Camera").transform.position = new Vector3(GameObject.Find("Main Camera").transform.position.x, 0, GameObject.Find("Main Camera").transform.position.z);
					}else{

						GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(1136,640);
						GameObject.Find("Main Camera").camera.orthographicSize = Mathf.Lerp(GameObject.Find("Main Camera").camera.orthographicSize, 6f, 0.0125f);

						GameObject.Find("Main Camera").transform.position = new Vector3(GameObject.Find("Main Camera").transform.position.x, 0, GameObject.Find("Main Camera").transform.position.z);
					}
				}
			}else{
                // While paused, all four autorotate targets go off, and nothing in this class
                // turns them back on.
                Screen.autorotateToPortraitUpsideDown = false;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortrait = false;
            }
		}else{
			// Outside level 1 this runs every frame and forces portrait; the check below sets the
			// portrait resolution when the screen reports portrait.
			Screen.orientation = ScreenOrientation.Portrait;
            
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToPortrait = false;


            if(Screen.orientation == ScreenOrientation.Portrait){
				GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(640,1136);
			}
		}
    }
}
