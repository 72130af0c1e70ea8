/*
 * Runs the car-select shop screen: it shows one of seventeen cars (scene objects named "1" to
 * "17"), its stats, rank and coin balance, and lets the player browse, buy, watch rewarded ads or
 * start a race. Awake caches scene objects, greys out locked cars and pushes the title and buttons
 * off their resting spots. After half a second, Update lerps everything back, and from then on
 * handles taps each frame by raycasting from the mouse. Taps start btn_standup coroutines that do
 * the real work: play, ad, or purchase. The CD coroutine toggles the shared pressable flag, and
 * PurchaseButton.loading blocks input while a purchase runs. Coins, unlocks, the selected car and
 * grades all live in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using System.Linq;
using UnityEngine.Advertisements;

public class _shop_sys : MonoBehaviour {
    public GoogleAnalyticsV4 googleAnalytics;

    _car_data _car_data;
    /// <summary>
    /// Static, so the chosen car number survives scene loads; it also names the car object to look
    /// up, for example 5 finds GameObject "5".
    /// </summary>
    public static int SelectedPlayer;
    GameObject cam, play;
    float speed;
    bool pressable;
    Vector3 campos;
    GameObject HS2, name_text, rank2, arrowplus, arrowde, SPD_bar, ACC_bar, HDL_bar;
    GameObject title, wall1, wall2, wall3, btns, grouptext;
    Vector3 title_v3, wall1_v3, wall2_v3, wall3_v3, btns_v3, grouptext_v3;
    bool go;
    GameObject Unlock, Play;
    GameObject light_1_c, light_2_c, light_3_c;
    Color c1, c2, c3;

    /// <summary>
    /// Awake appends car u's original body color, and mat_reset reads it back at index u-1 to undo
    /// the grey locked tint.
    /// </summary>
    public static List<Color> savemat_arr = new List<Color>();
    /// <summary>
    /// A sliding window of the last nine light taps, oldest at index 0. The starting 8s match no
    /// color, so it takes nine real taps before Update's sequence check can pass.
    /// </summary>
    public static List<int> eastereggarr = new List<int>() { 8, 8, 8, 8, 8, 8, 8, 8, 8 }; //1 red, 2 yellow, 3 green.

    /// <summary>
    /// Sets up the screen before Update runs. Resting positions are recorded before intro_ani
    /// offsets them, and go stays false until WFS sets it.
    /// </summary>
    void Awake() {
        Application.targetFrameRate = 60;
        // Car 1 is always unlocked, so there is always at least one playable car.
        PlayerPrefs.SetInt("Unlock_1", 1);
        // u runs 1..17. Each car's first child holds the material whose color marks it locked
        // (0.25 grey) or restored.
        for (int u = 1; u < 18; u++) {
            savemat_arr.Add(GameObject.Find(u.ToString()).transform.GetChild(0).renderer.material.color);
            if(PlayerPrefs.GetInt("Unlock_" + u) == 0) {
                GameObject.Find(u.ToString()).transform.GetChild(0).renderer.material.color = new Color(.25f, .25f, .25f);
            }
        }
        // 0 is the static default before any choice, so it becomes car 1 and stays inside the
        // 1..17 range the arrows allow.
        if(SelectedPlayer == 0) {
            SelectedPlayer = 1;
        }
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;

        // A stored "player" of 0 means nothing was ever saved, so 1 is written; otherwise the
        // saved car becomes the selection.
        if(PlayerPrefs.GetInt("player") == 0) {
            PlayerPrefs.SetInt("player", 1);
        }
        else {
            SelectedPlayer = PlayerPrefs.GetInt("player");
        }
        // campos is the x target the camera lerps toward in Update, centring the saved car.
        campos = GameObject.Find(PlayerPrefs.GetInt("player").ToString()).transform.position;

        _car_data = GameObject.Find("_car_data").GetComponent<_car_data>();
        pressable = true;
        speed = .125f;
        HS2 = GameObject.Find("HS2");
        rank2 = GameObject.Find("rank2");
        name_text = GameObject.Find("name_text");
        SPD_bar = GameObject.Find("SPD_bar");
        ACC_bar = GameObject.Find("ACC_bar");
        HDL_bar = GameObject.Find("HDL_bar");
        title = GameObject.Find("title");
        wall1 = GameObject.Find("wall1");
        wall2 = GameObject.Find("wall2");
        wall3 = GameObject.Find("wall3");
        btns = GameObject.Find("board_arc");
        Play = GameObject.Find("Play");
        Unlock = GameObject.Find("Unlock");
        arrowplus = GameObject.Find("arrow+");
        arrowde = GameObject.Find("arrow-");
        grouptext = GameObject.Find("grouptext");
        light_1_c = GameObject.Find("Point light1");
        light_2_c = GameObject.Find("Point light2");
        light_3_c = GameObject.Find("Point light3");
        cam = GameObject.Find("Main Camera");

        // Instantiate names the copy "bgm(Clone)", so this check stops a second music object from
        // spawning each time the scene is entered again.
        if(!GameObject.Find("bgm(Clone)")) {
            Instantiate(Resources.Load("Perfab/bgm"));
        }

        // These originals are the targets Update lerps back to, so they must be read before
        // intro_ani moves the objects.
        title_v3 = title.transform.localPosition;
        wall1_v3 = wall1.transform.localPosition;
        wall2_v3 = wall2.transform.localPosition;
        wall3_v3 = wall3.transform.localPosition;
        btns_v3 = btns.transform.localPosition;
        grouptext_v3 = grouptext.GetComponent<RectTransform>().localPosition;

        // The camera starts at x = -20 and slides to the car once go is set.
        cam.transform.position = new Vector3(-20, cam.transform.position.y, cam.transform.position.z);
        // The title moves 25 units left and the buttons 25 right. Update then closes 12.5% of the
        // gap each frame: 25 becomes 21.875, then 19.14, and so on.
        intro_ani(title, false);

        // The grouptext target is replaced with the origin, so the text settles at local (0,0,0)
        // rather than where it was placed.
        grouptext_v3 = new Vector3(0, 0, 0);
        intro_ani(btns, true);

        // Holds the lerps back for 0.5 s by setting go only after the wait.
        StartCoroutine(WFS());
    }

    void Start() {
      // Activating Play Games makes it the Social backend that gamecenter_btn uses.
      GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
      GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
      GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
      GooglePlayGames.PlayGamesPlatform.Activate();
      Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID",false);
      Unibiller.onTransactionsRestored += onTransactionsRestored;
    }

    void onTransactionsRestored(bool success) {
    }

    /// <summary>
    /// Static, so it finds the scene's _shop_sys by name for playsound. For every unlocked car it
    /// puts back the saved color, which clears the grey tint right after a purchase.
    /// </summary>
    public static void mat_reset() {
        for (int u = 1; u < 18; u++) {
            if (PlayerPrefs.GetInt("Unlock_" + u) == 1) {
                GameObject.Find("_shop_sys").GetComponent<_shop_sys>().playsound("purchase");
                GameObject.Find(u.ToString()).transform.GetChild(0).renderer.material.color = savemat_arr[u - 1];
            }
        }
    }

    /// <summary>
    /// top true shifts the object +25 on local x, false shifts it -25; y and z are kept.
    /// </summary>
    void intro_ani(GameObject obj, bool top) {
        if (top) {
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x + 25, obj.transform.localPosition.y, obj.transform.localPosition.z);
        }
        else {
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x + -25, obj.transform.localPosition.y, obj.transform.localPosition.z);
        }
    }

    IEnumerator WFS() {
        yield return new WaitForSeconds(.5f);
        go = true;
    }

    /// <summary>
    /// Saves the selection before the fade, so the next scene and later visits read the same car.
    /// </summary>
    public void playerselect() {
        PlayerPrefs.SetInt("player", SelectedPlayer);
        StartCoroutine(golvl0());
    }

    /// <summary>
    /// Blocks taps while the arrows dip and return. Each wait is shorter than a frame, so each step
    /// lands about one frame apart: three steps down of 0.0225 (0.0675 total), a short pause, three
    /// steps up, then y is set to exactly 0 to remove float drift. Taps are allowed again 0.125 s
    /// later.
    /// </summary>
    IEnumerator CD() {
        pressable = false;
        for (int p = 0; p < 3; p++) {
            yield return new WaitForSeconds(.0025f);
            arrowplus.transform.localPosition -= new Vector3(0, .0225f, 0);
            arrowde.transform.localPosition -= new Vector3(0, .0225f, 0);
        }
        yield return new WaitForSeconds(.025f);
        for (int p = 0; p < 3; p++) {
            yield return new WaitForSeconds(.0025f);
            arrowplus.transform.localPosition += new Vector3(0, .0225f, 0);
            arrowde.transform.localPosition += new Vector3(0, .0225f, 0);
        }
        arrowplus.transform.localPosition = new Vector3(arrowplus.transform.localPosition.x, 0, arrowplus.transform.localPosition.z);
        arrowde.transform.localPosition = new Vector3(arrowde.transform.localPosition.x, 0, arrowde.transform.localPosition.z);
        yield return new WaitForSeconds(.125f);
        pressable = true;
    }

    /// <summary>
    /// thef is the scale captured before the press, so restoring it undoes the 95% shrink exactly,
    /// even if presses overlap. mod picks the action: 1 play, 2 rewarded ad, 3 buy the selected
    /// car.
    /// </summary>
    IEnumerator btn_standup(GameObject obj, Vector3 thef, int mod) {
        obj.transform.localScale *= .95f;
        yield return new WaitForSeconds(.05f);
        obj.transform.localScale = thef;

        switch (mod) {
            case 1:
                playerselect();
                break;
            case 2:
            // Initialize is called again right before isReady, and the ad is shown only when one
            // is ready.
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
            if (Advertisement.isReady()) {
                googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("ad").SetEventAction("video_ad"));

          Advertisement.Show("rewardedVideoZone", new ShowOptions {
              resultCallback = result => {
                  // Only a "Finished" result pays out; any other result grants nothing.
                  if(result.ToString() == "Finished") {
                      // Range(1, 101) on ints gives 1..100. A roll of 91..100 (10%) pays 101..150,
                      // 71..90 (20%) pays 51..100, 41..70 (30%) pays 51..75, and 1..40 (40%) pays
                      // 25..50.
                      int rew = UnityEngine.Random.Range(1, 101);
                      if(rew > 90) { rew = 1; }
                      else if(rew > 70) { rew = 2; }
                      else if(rew > 40) { rew = 3; }
                      else if(rew > 0) { rew = 4; }
                      switch(rew) {
                          case 1: rew = UnityEngine.Random.Range(101, 151); break;
                          case 2: rew = UnityEngine.Random.Range(51, 101); break;
                          case 3: rew = UnityEngine.Random.Range(51, 76); break;
                          case 4: rew = UnityEngine.Random.Range(25, 51); break;
                      }
                      // "hello" holds the coin balance that Update prints on both money texts.
                      PlayerPrefs.SetInt("hello", PlayerPrefs.GetInt("hello") + rew);
                      // The popup is parented to the camera so it moves with it, and it is
                      // destroyed after 2 s.
                      GameObject wow = (GameObject)Instantiate(Resources.Load("Perfab/wow"), GameObject.Find(("ad")).transform.position + new Vector3(0, -2.75f, 0), Quaternion.identity);
                      wow.transform.parent = cam.transform;
                      wow.transform.GetChild(0).GetComponent<TextMesh>().text = "+" + rew.ToString();
                      wow.transform.GetChild(0).GetComponent<TextMesh>().color = new Color(1, 1, 0);
                      wow.transform.GetChild(1).GetComponent<TextMesh>().text = "+" + rew.ToString();
                      playsound("coin5");
                      Destroy(wow, 2f);
                  }
              }
          });
      }
      else {
                // Flashes the ad button: it swaps in a Diffuse material at 75% color for 0.125 s,
                // then restores the original and destroys the temporary one.
                Material temp_mat = GameObject.Find("ad").GetComponent<MeshRenderer>().material;
                Material temp_mat2 = new Material(Shader.Find("Diffuse"));
                temp_mat2.color *= .75f;
                GameObject.Find("ad").GetComponent<MeshRenderer>().material = temp_mat2;
                yield return new WaitForSeconds(.125f);
                GameObject.Find("ad").GetComponent<MeshRenderer>().material = temp_mat;
                Destroy(temp_mat2);

                playsound("error2");
                GameObject wow2 = (GameObject)Instantiate(Resources.Load("Perfab/wow"), GameObject.Find(SelectedPlayer.ToString()).transform.position + new Vector3(0, -2.75f, 0), Quaternion.identity);
                wow2.transform.GetChild(0).GetComponent<TextMesh>().characterSize *= .625f;
                wow2.transform.GetChild(1).GetComponent<TextMesh>().characterSize *= .625f;
                wow2.transform.GetChild(0).GetComponent<TextMesh>().text = "not ready";
                wow2.transform.GetChild(0).GetComponent<TextMesh>().color = new Color(1, 0, 0);
                wow2.transform.GetChild(1).GetComponent<TextMesh>().text = "not ready";
                Destroy(wow2, 2f);
            }

                break;

            case 3:
                // Equal funds are enough. With 500 coins and a price of 500 the car is bought and
                // the balance drops to 0.
                if (PlayerPrefs.GetInt("hello") >= _car_data.price) {
                  GameObject.Find("bought").particleSystem.Play();
                    googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("bought_car").SetEventAction(_car_data.car_name));
                    PlayerPrefs.SetInt("hello", PlayerPrefs.GetInt("hello") - _car_data.price);
                    // The car is unlocked first so that mat_reset, which checks each Unlock_ key,
                    // restores its color.
                    PlayerPrefs.SetInt("Unlock_" + SelectedPlayer, 1);
                    mat_reset();
                }
                else {
                    playsound("error2");
                    GameObject wow2 = (GameObject)Instantiate(Resources.Load("Perfab/wow"), GameObject.Find(SelectedPlayer.ToString()).transform.position + new Vector3(0, -2.75f, 0), Quaternion.identity);
                    wow2.transform.GetChild(0).GetComponent<TextMesh>().characterSize *= .625f;
                    wow2.transform.GetChild(1).GetComponent<TextMesh>().characterSize *= .625f;
                    wow2.transform.GetChild(0).GetComponent<TextMesh>().text = "not enough coins";
                    wow2.transform.GetChild(0).GetComponent<TextMesh>().color = new Color(1, 0, 0);
                    wow2.transform.GetChild(1).GetComponent<TextMesh>().text = "not enough coins";
                    Destroy(wow2, 2f);

                    // Same 0.125 s darker-material flash as the ad button, here on the buy button.
                    Material temp_mat = GameObject.Find("bfc").GetComponent<MeshRenderer>().material;
                    Material temp_mat2 = new Material(Shader.Find("Diffuse"));
                    temp_mat2.color *= .75f;
                    GameObject.Find("bfc").GetComponent<MeshRenderer>().material = temp_mat2;
                    yield return new WaitForSeconds(.125f);
                    GameObject.Find("bfc").GetComponent<MeshRenderer>().material = temp_mat;
                }
                break;

        }
    }

    /// <summary>
    /// Runs every frame: it refreshes the labels, lerps intro motion, handles taps, and eases the
    /// lights back toward rest.
    /// </summary>
    void Update() {

        GameObject.Find("money01").transform.localEulerAngles += new Vector3(0, 7.5f, 0);
        GameObject.Find("money02").transform.localEulerAngles += new Vector3(0, 7.5f, 0);
        TextMesh set_money_text01 = GameObject.Find("money_text01").GetComponent<TextMesh>();
        // Both coin labels mirror the stored balance each frame, so any change to "hello" shows up
        // at once.
        set_money_text01.text = PlayerPrefs.GetInt("hello").ToString(string.Empty);
        TextMesh set_money_text02 = GameObject.Find("money_text02").GetComponent<TextMesh>();
        set_money_text02.text = PlayerPrefs.GetInt("hello").ToString(string.Empty);

        // At car 1 only the back arrow is hidden, and at 17 only the forward one. A hidden arrow's
        // collider can't be hit, which keeps SelectedPlayer within 1..17.
        if ( SelectedPlayer <= 1) {
            arrowde.SetActive(false);
        }
        else if ( SelectedPlayer >= 17) {
            arrowplus.SetActive(false);
        }
        else {
            arrowde.SetActive(true);
            arrowplus.SetActive(true);
        }

        // All targets are the resting positions from Awake, or the exit positions golvl0 sets.
        // speed 0.125 closes 12.5% of each gap per frame.
        if (go) {
            title.transform.localPosition = Vector3.Lerp(title.transform.localPosition, title_v3, speed);
            wall1.transform.localPosition = Vector3.Lerp(wall1.transform.localPosition, wall1_v3, speed);
            wall2.transform.localPosition = Vector3.Lerp(wall2.transform.localPosition, wall2_v3, speed);
            wall3.transform.localPosition = Vector3.Lerp(wall3.transform.localPosition, wall3_v3, speed);
            btns.transform.localPosition = Vector3.Lerp(btns.transform.localPosition, btns_v3, speed);
            cam.transform.position = Vector3.Lerp(cam.transform.position, new Vector3(campos.x, cam.transform.position.y, cam.transform.position.z), speed);
            grouptext.GetComponent<RectTransform>().localPosition = Vector3.Lerp(grouptext.GetComponent<RectTransform>().localPosition, grouptext_v3, speed);
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Light taps fire on release (GetButtonUp), while shop buttons below fire on press, so one
        // click is never handled twice in the same phase.
        if( Input.GetButtonUp("Fire1") && pressable) {
            if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
                if(hit.collider.gameObject.name == "red") {
                    // Brightens the tapped light to intensity 5 and range 15; the end of Update
                    // eases it back to 1 and 5.
                    hit.collider.transform.parent.gameObject.light.intensity = 5;
                    hit.collider.transform.parent.gameObject.light.range = 15;
                    eastereggarr.RemoveAt(0); eastereggarr.Add(1);
                }
                else if(hit.collider.gameObject.name == "yellow") {
                    hit.collider.transform.parent.gameObject.light.intensity = 5;
                    hit.collider.transform.parent.gameObject.light.range = 15;
                    eastereggarr.RemoveAt(0); eastereggarr.Add(2);
                }
                else if(hit.collider.gameObject.name == "green") {
                    hit.collider.transform.parent.gameObject.light.intensity = 5;
                    hit.collider.transform.parent.gameObject.light.range = 15;
                    eastereggarr.RemoveAt(0); eastereggarr.Add(3);
                }
            }
        }

        // Requires the last nine taps, oldest first, to be red, green, yellow, yellow, red, green,
        // green, yellow, red. The "easteregg" key limits the 1000-coin reward to one payout.
        if (PlayerPrefs.GetInt("easteregg") != 1 && eastereggarr[0] == 1 && eastereggarr[1] == 3 && eastereggarr[2] == 2 && eastereggarr[3] == 2 && eastereggarr[4] == 1 && eastereggarr[5] == 3 && eastereggarr[6] == 3 && eastereggarr[7] == 2 && eastereggarr[8] == 1) {
            PlayerPrefs.SetInt("easteregg", 1);
            PlayerPrefs.SetInt("hello", PlayerPrefs.GetInt("hello") + 1000);
            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("easteregg").SetEventAction("+1000"));
            playsound("buy");
            GameObject.Find("bought").particleSystem.Play();
            GameObject wow = (GameObject)Instantiate(Resources.Load("Perfab/wow"), GameObject.Find(SelectedPlayer.ToString()).transform.position + new Vector3(0, -2.75f, 0), Quaternion.identity);
            wow.transform.GetChild(0).GetComponent<TextMesh>().characterSize *= 1f;
            wow.transform.GetChild(1).GetComponent<TextMesh>().characterSize *= 1f;
            wow.transform.GetChild(0).GetComponent<TextMesh>().text = "+1000";
            wow.transform.GetChild(0).GetComponent<TextMesh>().color = new Color(1f, 1f, 0f);
            wow.transform.GetChild(1).GetComponent<TextMesh>().text = "+1000";
            Destroy(wow, 2f);
        }

        // Shop buttons respond only while no CD cooldown is running.
        if (Input.GetButtonDown("Fire1") && pressable) {
            if(Physics.Raycast(ray.origin, ray.direction, out hit)) {
        // While PurchaseButton.loading is set (noads_btn sets it), play, ad, buy and the arrows
        // are ignored.
        if (!PurchaseButton.loading) {
          if(hit.collider.gameObject.name == "play") {
              StartCoroutine(CD());
              var btn_play = hit.collider.gameObject.transform.parent.gameObject;
              StartCoroutine(btn_standup(btn_play, btn_play.transform.localScale, 1));
          }
          if(hit.collider.gameObject.name == "ad") {
              googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("btn_pressed_times").SetEventAction("video_ad"));
              StartCoroutine(CD());
              var btn_ad = hit.collider.gameObject;
              StartCoroutine(btn_standup(btn_ad, btn_ad.transform.localScale, 2));
          }
          if(hit.collider.gameObject.name == "bfc") {
              StartCoroutine(CD());
              var btn_bfc = hit.collider.gameObject.transform.parent.gameObject;
              StartCoroutine(btn_standup(btn_bfc, btn_bfc.transform.localScale, 3));
          }
        }
        if (!PurchaseButton.loading) {
          // pressable is cleared at once so nothing else in this frame acts. The new number goes
          // to _car_data.carnum, and campos moves to that car so the camera slides over.
          if(hit.collider.gameObject.name == "arrow+") {
              pressable = false;
              StartCoroutine(CD());
              SelectedPlayer++;
              _car_data.carnum(SelectedPlayer);
              string car = SelectedPlayer.ToString();
              campos = GameObject.Find(car).transform.position;
          }
          if(hit.collider.gameObject.name == "arrow-") {
              pressable = false;
              StartCoroutine(CD());
              SelectedPlayer--;
              _car_data.carnum(SelectedPlayer);
              string car = SelectedPlayer.ToString();
              campos = GameObject.Find(car).transform.position;
          }
        }
            }
        }
        // Name, price and stat bars are read from _car_data each frame, so they follow whatever
        // carnum last set.
        name_text.GetComponent<TextMesh>().text = _car_data.car_name;
        // The stored high score shows as-is up to 9999; anything higher shows as "9999".
        if (PlayerPrefs.GetInt("HS") <= 9999) { HS2.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("HS").ToString(); }
        else { HS2.GetComponent<TextMesh>().text = "9999"; }

        // A rank is shown only once the car has been played and has distance recorded; otherwise
        // it shows "?".
        if (PlayerPrefs.GetInt("player_" + SelectedPlayer + "_played") > 0 && PlayerPrefs.GetFloat("totaldis_" + SelectedPlayer) > 0) {
            List<float> grade = new List<float>() { PlayerPrefs.GetFloat("player_" + SelectedPlayer + "_grade_1"), PlayerPrefs.GetFloat("player_" + SelectedPlayer + "_grade_2"), PlayerPrefs.GetFloat("player_" + SelectedPlayer + "_grade_3") };
            int count = 0;
            if (grade[0] > 0) { count++; }
            if (grade[1] > 0) { count++; }
            if (grade[2] > 0) { count++; }
            // Averages only the non-zero grades. For grades 180, 0 and 240, count is 2 and avg is
            // 210, which falls in the 200+ band and shows "S".
            float avg = (grade[0] + grade[1] + grade[2]) / count;
            // SSS, SS and S are colored yellow; every lower letter is white.
            if (avg >= 300) { rank2.GetComponent<TextMesh>().text = "SSS"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 0); }
            else if (avg >= 250) { rank2.GetComponent<TextMesh>().text = "SS"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 0); }
            else if (avg >= 200) { rank2.GetComponent<TextMesh>().text = "S"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 0); }
            else if (avg >= 175) { rank2.GetComponent<TextMesh>().text = "A"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 1); }
            else if (avg >= 150) { rank2.GetComponent<TextMesh>().text = "B"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 1); }
            else if (avg >= 125) { rank2.GetComponent<TextMesh>().text = "C"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 1); }
            else if (avg >= 100) { rank2.GetComponent<TextMesh>().text = "D"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 1); }
            else if (avg >= 75) { rank2.GetComponent<TextMesh>().text = "E"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 1); }
            else if (avg >= 50) { rank2.GetComponent<TextMesh>().text = "F"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 1); }
            else if (avg < 50) { rank2.GetComponent<TextMesh>().text = "U"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 1); }
        }
        else {
            rank2.GetComponent<TextMesh>().text = "?"; rank2.GetComponent<TextMesh>().color = new Color(1, 1, 1);
        }
        // Stats map onto bar width at one fifth per point, so a stat of 3 targets x scale 0.6.
        // Each bar eases 12.5% toward its target per frame.
        SPD_bar.transform.localScale = Vector3.Lerp(SPD_bar.transform.localScale, new Vector3(_car_data.car_max_spd / 5f, 1, 1), .125f);
        ACC_bar.transform.localScale = Vector3.Lerp(ACC_bar.transform.localScale, new Vector3(_car_data.CarAcceleration / 5f, 1, 1), .125f);
        HDL_bar.transform.localScale = Vector3.Lerp(HDL_bar.transform.localScale, new Vector3(_car_data.car_turn_spd / 5f, 1, 1), .125f);
        // A locked car shows the Unlock board with its price, padded by five spaces, and hides
        // Play; an unlocked car shows the reverse.
        if(PlayerPrefs.GetInt("Unlock_" + SelectedPlayer) == 0) {
            Unlock.SetActive(true);
            Play.SetActive(false);
            Unlock.transform.GetChild(0).transform.GetChild(3).GetComponent<TextMesh>().text = "     " + _car_data.price;
        }
        else {
            Unlock.SetActive(false);
            Play.SetActive(true);
        }

        // Each frame, intensity closes 7.5% of the gap to 1 and range 7.5% of the gap to 5, fading
        // out the brightening from a tap.
        light_1_c.light.intensity = Mathf.Lerp(light_1_c.light.intensity, 1, .075f);
        light_2_c.light.intensity = Mathf.Lerp(light_2_c.light.intensity, 1, .075f);
        light_3_c.light.intensity = Mathf.Lerp(light_3_c.light.intensity, 1, .075f);
        light_1_c.light.range = Mathf.Lerp(light_1_c.light.range, 5, .075f);
        light_2_c.light.range = Mathf.Lerp(light_2_c.light.range, 5, .075f);
        light_3_c.light.range = Mathf.Lerp(light_3_c.light.range, 5, .075f);
    }

    /// <summary>
    /// Moves every target off-screen so Update slides the UI away: title -25, buttons +25, text
    /// +1000 up, camera +40. It then raises the fade's alpha in ten 0.1 steps about 0.025 s apart,
    /// waits 1 s, and loads scene index 1.
    /// </summary>
    IEnumerator golvl0() {
        title_v3 = new Vector3(title_v3.x - 25, title_v3.y, title_v3.z);
        btns_v3 = new Vector3(btns_v3.x + 25, btns_v3.y, btns_v3.z);
        grouptext_v3 = new Vector3(grouptext_v3.x, grouptext_v3.y + 1000, grouptext_v3.z);
        campos = new Vector3(campos.x + 40, campos.y, campos.z);
        for (int i = 0; i < 10; i++) {
            GameObject.Find("allblack").GetComponent<fadeio>().alpha += .1f;
            yield return new WaitForSeconds(.025f);
        }
        yield return new WaitForSeconds(1);
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Logs the press, then opens an external page.
    /// </summary>
    public void i_btn() {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("btn_pressed_times").SetEventAction("info"));
        Application.OpenURL("http://studio.example/info/redirect.html");
    }

    /// <summary>
    /// When the player isn't signed in, a tap only tries to authenticate and logs failure. Once
    /// signed in, it submits the stored high score and opens the leaderboard UI.
    /// </summary>
    public void gamecenter_btn() {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("btn_pressed_times").SetEventAction("gamecenter"));
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate(success => {
                if (!success) {
                    Debug.Log("Logging in; Failed");
                }
            });
        }
        else {
            Social.ReportScore(PlayerPrefs.GetInt("HS"), "YOUR_LEADERBOARD_ID", success2 => {
            });
            Social.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// Loads the clip by name from Resources/sound and plays it on this object's AudioSource.
    /// </summary>
    void playsound(string str) {
        GetComponent<AudioSource>().clip = Resources.Load("sound/" + str) as AudioClip;
        audio.Play();
    }

    /// <summary>
    /// Skipped while a purchase is loading; restore results arrive in onTransactionsRestored.
    /// </summary>
    public void restore_btn() {
      if (!PurchaseButton.loading) {
        Unibiller.restoreTransactions();
      }
    }

    /// <summary>
    /// Sets loading right away so every shop button and restore is blocked, then buys the item at
    /// index 16 of Unibiller's purchasable list.
    /// </summary>
    public void noads_btn() {
      if (!PurchaseButton.loading) {
        StartCoroutine(PurchaseButton.Load());
        PurchaseButton.loading = true;
        Unibiller.initiatePurchase(Unibiller.AllPurchasableItems.ElementAt(16),"");
      }
    }
}
