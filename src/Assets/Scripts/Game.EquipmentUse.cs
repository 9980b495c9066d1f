/*
 * Runs the in-game equipment: a parachute, a spring and a rocket, plus the menu and level buttons
 * of the Game class. Button presses reach HandleOn_ButtonDown or HandleOn_ButtonUp, which act on
 * the current game state, and during play they call BeginUsingEquipment or EndUsingEquipment on
 * the inventory's selected items. BeginUsingEquipment applies forces to the vehicle's rigidbody,
 * starts sounds and GoKit tween flows, and sets flags such as isInUse, isSprung and isIgnited.
 * UpdateInUseEquipment reads those flags each frame to advance timers, animate the spring's scale
 * and the rocket's spin, and end timed use. Coins, stars, quality, sound and selected world
 * persist through LanvoTia.PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public partial class Game : MonoBehaviour
{

#region Private Methods

    /// <summary>
    /// Points the parachute and spring buttons at sprites for the selected items, taking the idle
    /// image from key + "_Off" and the pressed image from key + "_On" (for example
    /// "Parachute_2_Off" and "Parachute_2_On"); every such key must exist in dictSprites.
    /// </summary>
    void SetupGUIWithSelectedEquipment()
    {
        this.buttonParachute.image.sprite = this.dictSprites[this.inventory.selectedChute.key + "_Off"];
        // SpriteState is a struct, so it is copied, changed and assigned back; changing only the
        // copy would leave the button unchanged.
        SpriteState ss = this.buttonParachute.spriteState;
        ss.pressedSprite = this.dictSprites[this.inventory.selectedChute.key + "_On"];
        this.buttonParachute.spriteState = ss;

        this.buttonSpring.image.sprite = this.dictSprites[this.inventory.selectedSpring.key + "_Off"];
        ss = this.buttonSpring.spriteState;
        ss.pressedSprite = this.dictSprites[this.inventory.selectedSpring.key + "_On"];
        this.buttonSpring.spriteState = ss;

    }

    /// <summary>
    /// Starts one use of an item. If it is already in use, it is ended first so the end-of-use
    /// steps, such as restoring the time scale, run before the new use resets the timer. The effect
    /// then depends on the item's type and key.
    /// </summary>
    private void BeginUsingEquipment(Equipment e)
    {
        AudioSource audio = null;

        if (e.isInUse)
        {
            this.EndUsingEquipment(e);
        }

        e.isInUse = true;
        e.timerTimeInUse = 0.0f;

        switch (e.type)
        {
        // Each spring press counts in the score, shows the spring and sets isSprung, which
        // UpdateInUseEquipment uses to grow the spring's scale for every key except Spring_4.
        case Equipment.EquipmentType.Spring:
            GoTweenFlow flowSpring;

            this.score.countUseSpring++;

            this.goSpring.SetActive(true);
            e.isSprung = true;
            if (e.key == "Spring_1")
            {
                audio = this.goSpring.GetComponent<AudioSource>();
                if (audio != null)
                {
                    audio.Play();
                }
            }
            if (e.key == "Spring_2")
            {
                audio = this.goSpring.GetComponent<AudioSource>();
                if (audio != null)
                {
                    audio.Play();
                }
            }
            if (e.key == "Spring_3")
            {
                audio = this.goSpring.GetComponent<AudioSource>();
                if (audio != null)
                {
                    audio.Play();
                }
                // Spring_3 adds a torque about the world X axis at twice the spring force on top
                // of the upward push it gets from the else branch below.
                Vector3 force = new Vector3(1.0f, 0.0f, 0.0f) * e.forceSpring * 2.0f;
                this.goVehicle.rigidbody.AddTorque(force);
            }
            // Spring_4 is a two-stage jump driven by countSecondJump: press 0 pushes straight up
            // and pops the spring open, press 1 fires a booster along the vehicle's own up axis.
            // The counter rises on every press, so from the third press on neither stage runs. The
            // else below belongs to this if, so Spring_1 to Spring_3 take that branch.
            if (e.key == "Spring_4")
            {
                GameObject goSpringFront = getChildGameObject(this.goSpring, "Spring");

                if (this.countSecondJump == 0)
                {
                    audio = this.goSpring.GetComponent<AudioSource>();
                    if (audio != null)
                    {
                        audio.Play();
                    }
                    Vector3 force = Vector3.up * e.forceSpring;
                    this.goVehicle.rigidbody.AddForce(force);

                    // The front spring part starts at zero scale so the flow can grow it to full
                    // size over 0.5 s and shrink it back between 0.5 s and 1.0 s, while the spring
                    // object itself grows to full size in 0.25 s.
                    goSpringFront.transform.localScale = Vector3.zero;

                    flowSpring = new GoTweenFlow();
                    flowSpring.insert(0.0f, new GoTween(this.goSpring.transform, 0.25f, new GoTweenConfig().vector3Prop("localScale", Vector3.one, false).setEaseType(GoEaseType.SineOut)));
                    flowSpring.insert(0.0f, new GoTween(goSpringFront.transform, 0.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.one, false).setEaseType(GoEaseType.SineOut)));
                    flowSpring.insert(0.5f, new GoTween(goSpringFront.transform, 0.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.zero, false).setEaseType(GoEaseType.SineOut)));
                    flowSpring.autoRemoveOnComplete = true;
                    flowSpring.playForward();

                    // Smoke emission is switched off on the first jump so it only shows during the
                    // booster stage.
                    getChildGameObject(this.goSpring, "ParticleSystemRocketSmokeRight").GetComponent<ParticleSystem>().enableEmission = false;
                    getChildGameObject(this.goSpring, "ParticleSystemRocketSmokeLeft").GetComponent<ParticleSystem>().enableEmission = false;

                    // The button's idle image changes to the booster image after the first jump;
                    // the pressed image is set to the booster version on the second press.
                    this.buttonSpring.image.sprite = this.dictSprites[e.key + "_Booster_Off"];
                }
                if (this.countSecondJump == 1)
                {
                    SpriteState ss = this.buttonSpring.spriteState;
                    ss.pressedSprite = this.dictSprites[e.key + "_Booster_On"];
                    this.buttonSpring.spriteState = ss;

                    audio = getChildGameObject(this.goSpring, "Spring").GetComponent<AudioSource>();
                    if (audio != null)
                    {
                        audio.Play();
                    }
                    // The booster pushes along the vehicle's local up at 1.2 times the spring
                    // force, so a tilted vehicle is pushed at that tilt rather than straight up.
                    Vector3 force = this.goVehicle.transform.up * e.forceSpring * 1.2f;
                    this.goVehicle.rigidbody.AddForce(force);

                    getChildGameObject(this.goSpring, "ParticleSystemRocketSmokeRight").GetComponent<ParticleSystem>().enableEmission = true;
                    getChildGameObject(this.goSpring, "ParticleSystemRocketSmokeLeft").GetComponent<ParticleSystem>().enableEmission = true;

                    flowSpring = new GoTweenFlow();
                    // These tweens animate the emission flag to false over 0.75 s, so the smoke
                    // ends shortly after the boost; the spring shrinks to zero from 1.5 s to 2.0
                    // s.
                    flowSpring.insert(0.0f, new GoTween(getChildGameObject(this.goSpring, "ParticleSystemRocketSmokeRight").GetComponent<ParticleSystem>(), 0.75f, new GoTweenConfig().boolProp("enableEmission", false)));
                    flowSpring.insert(0.0f, new GoTween(getChildGameObject(this.goSpring, "ParticleSystemRocketSmokeLeft").GetComponent<ParticleSystem>(), 0.75f, new GoTweenConfig().boolProp("enableEmission", false)));
                    flowSpring.insert(1.5f, new GoTween(this.goSpring.transform, 0.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.zero, false).setEaseType(GoEaseType.SineOut)));

                    // When the whole flow ends, onTweenComplete is told with the key "Spring_4".
                    flowSpring.setOnCompleteHandler(c =>
                                                      {
                        this.onTweenComplete("Spring_4", string.Empty);
                    });
                    flowSpring.autoRemoveOnComplete = true;
                    flowSpring.playForward();
                }
                this.countSecondJump++;
            }
            else
            {
                // Spring_1 to Spring_3 push straight up in world space with the item's
                // forceSpring.
                Vector3 force = Vector3.up * e.forceSpring;
                this.goVehicle.rigidbody.AddForce(force);
                if ((this.stateGameCurrent & GameState.Playing) == GameState.Playing)
                {

                }
            }
            break;
        // Opening the parachute counts in the score, shows it and resets its lift to the starting
        // lift.
        case Equipment.EquipmentType.Parachute:
            this.score.countUseParachute++;

            this.goParachute.SetActive(true);
            // GameState is tested as a bit flag; while the Playing bit is set, the vehicle's spin
            // stops the moment the chute opens.
            if ((this.stateGameCurrent & GameState.Playing) == GameState.Playing)
            {
                this.goVehicle.rigidbody.angularVelocity = Vector3.zero;
            }
            audio = this.goParachute.GetComponent<AudioSource>();
            if (audio != null)
            {
                audio.Play();
            }
            // Besides the parachute's own AudioSource, a one-shot sound plays on the main camera's
            // audio.
            Camera.main.audio.PlayOneShot(this.audioUseParachute);
            e.parachuteCurrentLift = e.parachuteStartingLift;
            this.goParachute.GetComponent<AudioSource>().Play();
            // Parachute_4 slows time: timeScale 0.3 gives a fixed step of 0.3 × 0.02 = 0.006 s, so
            // physics keeps the same number of steps per second of game time. The clock hand is
            // reset to no rotation so UpdateInUseEquipment can spin it from zero.
            if (e.key == "Parachute_4")
            {
                Time.timeScale = 0.3f;
                Time.fixedDeltaTime = Time.timeScale * 0.02f;

                GameObject go = getChildGameObject(this.goParachute, "Clockhand");
                go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            if ((this.stateGameCurrent & GameState.Playing) == GameState.Playing)
            {

            }
            break;
        // Firing a rocket counts in the score, sets beginUseLerpDown to 2.0 for the Rocket_2 spin,
        // starts the cooldown and takes one rocket from the stock.
        case Equipment.EquipmentType.Rocket:
            this.score.countUseRocket++;

            e.beginUseLerpDown = 2.0f;
            this.inventory.countRocketsAvailable--;
            e.timerCooldown = e.cooldown;
            // Rocket_4 puts the rocket back into the stock and instead takes 2 from the stored
            // Coins value, shows "-2 Coins" and refreshes the coin text.
            if (e.key == "Rocket_4")
            {
                this.inventory.countRocketsAvailable++;
                LanvoTia.PlayerPrefs.SetInt("Coins", LanvoTia.PlayerPrefs.GetInt("Coins") - 2);
                this.ShowQuickInfo("-2 Coins", new Vector4(1, 1, 1, 1), 46);
                this.UpdatePlayingCoinsText();
            }
            // With no rockets left the button is hidden. Otherwise its sprites show the remaining
            // count, for example key "Rocket_2" with 2 left uses "Rocket_2_2x_Off" and
            // "Rocket_2_2x_On". Both branches ignite the rocket and push along the vehicle's
            // forward axis with forceRocket.
            if (this.inventory.countRocketsAvailable == 0)
            {
                this.buttonRocket.gameObject.SetActive(false);
                this.goRocket.SetActive(true);
                e.isIgnited = true;
                Vector3 force = this.goVehicle.transform.forward * e.forceRocket;
                this.goVehicle.rigidbody.AddForce(force);
            }
            else
            {
                SpriteState ss = this.buttonRocket.spriteState;

                this.buttonRocket.gameObject.SetActive(true);
                ss.pressedSprite = this.dictSprites[e.key + "_" + this.inventory.countRocketsAvailable.ToString() + "x_On"];
                this.buttonRocket.spriteState = ss;
                this.buttonRocket.image.sprite = this.dictSprites[e.key + "_" + this.inventory.countRocketsAvailable.ToString() + "x_Off"];
                this.goRocket.SetActive(true);
                e.isIgnited = true;
                Vector3 force = this.goVehicle.transform.forward * e.forceRocket;
                this.goVehicle.rigidbody.AddForce(force);
            }

            // The rocket flow is built only once: it grows the rocket over 0.5 s, shrinks it from
            // 3.0 s to 3.5 s, then tells onTweenComplete "Rocket_EndUse". A second firing while
            // the flow is running restarts it, so the rocket stays visible for a new 3 s. A flow
            // that exists but is not running is left as it is.
            if (this.flowRocketTween == null)
            {
                this.flowRocketTween = new GoTweenFlow();
                this.flowRocketTween.insert(0.0f, new GoTween(this.goRocket.transform, 0.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.one, false).setEaseType(GoEaseType.SineOut)));
                this.flowRocketTween.insert(3.0f, new GoTween(this.goRocket.transform, 0.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.zero, false).setEaseType(GoEaseType.SineOut)));
                this.flowRocketTween.setOnCompleteHandler(c =>
                                                          {
                    this.onTweenComplete("Rocket_EndUse", string.Empty);
                });
                this.flowRocketTween.autoRemoveOnComplete = true;
                this.flowRocketTween.playForward();
            }
            else if (this.flowRocketTween.state == GoTweenState.Running)
            {
                this.flowRocketTween.restart();
            }

            if ((this.stateGameCurrent & GameState.Playing) == GameState.Playing)
            {

            }
            // isIgnited is set in both branches above, so the rocket sound plays on every firing
            // where the rocket object has an AudioSource.
            if (e.isIgnited)
            {
                audio = this.goRocket.GetComponent<AudioSource>();
                if (audio != null)
                {
                    audio.Play();
                }
            }
            break;
        default:
            break;
        }
    }
    /// <summary>
    /// Ends an item's use. Only the parachute has its own steps; rockets and springs just drop
    /// isInUse, which every type does at the end.
    /// </summary>
    private void EndUsingEquipment(Equipment e)
    {
        switch (e.type)
        {
        case Equipment.EquipmentType.Parachute:
            // The parachute is hidden and its button image, component and interaction are all
            // switched off, and the cooldown starts from the item's cooldown value.
            this.goParachute.SetActive(false);
            this.buttonParachute.image.enabled = this.buttonParachute.enabled = this.buttonParachute.interactable = false;
            e.timerCooldown = e.cooldown;
            if (e.key == "Parachute_4")
            {
                // Parachute_4 sets timeScale to 1.34 rather than 1.0, and the fixed step follows
                // it: 1.34 × 0.02 = 0.0268 s.
                Time.timeScale = 1.34f;
                Time.fixedDeltaTime = Time.timeScale * 0.02f;
            }
            if ((this.stateGameCurrent & GameState.Playing) == GameState.Playing)
            {

            }
            break;
        case Equipment.EquipmentType.Rocket:
            break;
        default:
            break;
        }
        e.isInUse = false;
    }

    /// <summary>
    /// Runs once per frame of equipment logic, reading the flags set by BeginUsingEquipment: it
    /// times and spins the rocket, times the Parachute_4 chute, closes the chute on mouse release,
    /// animates the spring's height and winds down the Rocket_2 spin.
    /// </summary>
    private void UpdateInUseEquipment()
    {
        Vector3 v;
        if (this.inventory.selectedRocket.isInUse)
        {
            // Time in use grows by the frame time, and the rocket's use ends once it passes
            // maxTimeUse.
            this.inventory.selectedRocket.timerTimeInUse += Time.deltaTime;

            if (this.inventory.selectedRocket.key == "Rocket_1")
            {

            }
            if (this.inventory.selectedRocket.key == "Rocket_2")
            {
                float percentVelocity;

                v = this.goVehicle.rigidbody.velocity;
                // Rocket_2 spins the rocket about its Z axis in proportion to speed. At 10 units/s
                // with wheelsMaxVelocity 20, percentVelocity is 0.5 and the spin is 0.5 × -800 =
                // -400 degrees per second. An extra -100 × beginUseLerpDown degrees per second is
                // added, -200 right after firing.
                percentVelocity = v.magnitude / this.inventory.selectedWheels.wheelsMaxVelocity;
                this.goRocket.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f) * Time.deltaTime * percentVelocity * -800.0f);
                this.goRocket.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f) * this.inventory.selectedRocket.beginUseLerpDown * Time.deltaTime * -100.0f);
            }
            if (this.inventory.selectedRocket.key == "Rocket_3")
            {

            }
            if (this.inventory.selectedRocket.key == "Rocket_4")
            {

            }

            if (this.inventory.selectedRocket.timerTimeInUse > this.inventory.selectedRocket.maxTimeUse)
            {
                this.EndUsingEquipment(this.inventory.selectedRocket);
            }
        }

        if (this.inventory.selectedChute.isInUse)
        {
            // Only Parachute_4 has a timed use here. Its clock hand turns at -300 degrees per
            // second of scaled time; at timeScale 0.3 that is 90 degrees per real second.
            if (this.inventory.selectedChute.key == "Parachute_4")
            {
                GameObject go = getChildGameObject(this.goParachute, "Clockhand");
                if (go != null)
                {
                    go.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f) * Time.deltaTime * -300.0f);
                }

                this.inventory.selectedChute.timerTimeInUse += Time.deltaTime;
                if (this.inventory.selectedChute.timerTimeInUse > this.inventory.selectedChute.maxTimeUse)
                {
                    this.EndUsingEquipment(this.inventory.selectedChute);
                }
            }
        }

        // Releasing the primary mouse button closes an open parachute of any key and starts its
        // cooldown. Unlike EndUsingEquipment, this path leaves isInUse and the time scale as they
        // are.
        if (Input.GetMouseButtonUp(0))
        {
            if (this.goParachute.activeSelf)
            {
                this.goParachute.SetActive(false);
                this.buttonParachute.image.enabled = this.buttonParachute.enabled = this.buttonParachute.interactable = false;
                this.inventory.selectedChute.timerCooldown = this.inventory.selectedChute.cooldown;
            }
        }

        // Spring_4's scale is driven by its tween flows, so only the other springs are animated
        // here.
        switch (this.inventory.selectedSpring.key)
        {
        case "Spring_4":
            break;
        default:
            v = this.goSpring.transform.localScale;
            if (this.inventory.selectedSpring.isSprung)
            {
                // While sprung, the height grows by springDeltaExpand per second up to springYMax.
                // For example, expand 4 and max 1 reach full height in 0.25 s; then isSprung is
                // cleared and the use ends.
                v.y += Time.deltaTime * this.inventory.selectedSpring.springDeltaExpand;
                if (v.y > this.inventory.selectedSpring.springYMax)
                {
                    v.y = this.inventory.selectedSpring.springYMax;
                    this.inventory.selectedSpring.isSprung = false;
                    this.EndUsingEquipment(this.inventory.selectedSpring);
                }
                this.goSpring.transform.localScale = v;
            }
            else
            {
                // Once released, the height shrinks by springDeltaContract per second. When it
                // would drop below zero, it is clamped to 0 and the spring object is hidden.
                if (v.y > 0.0f)
                {
                    v.y -= Time.deltaTime * this.inventory.selectedSpring.springDeltaContract;
                    if (v.y < 0.0f)
                    {
                        v.y = 0.0f;
                        this.goSpring.SetActive(false);
                    }
                }
                this.goSpring.transform.localScale = v;
            }
            break;
        }

        // For Rocket_2, the after-use spin runs only while afterUseLerpDown is positive, at -300 ×
        // afterUseLerpDown degrees per second. That value drops by 0.5 per second.
        // beginUseLerpDown drops by 1.5 per second, so the 2.0 set at firing reaches zero after
        // about 1.33 s. Neither is clamped, and a negative beginUseLerpDown turns the in-use spin
        // the other way.
        if (this.inventory.selectedRocket.key == "Rocket_2")
        {
            if (this.inventory.selectedRocket.afterUseLerpDown > 0.0f)
            {
                this.goRocket.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f) * Time.deltaTime * this.inventory.selectedRocket.afterUseLerpDown * -300.0f);
            }
            this.inventory.selectedRocket.afterUseLerpDown -= Time.deltaTime * 0.5f;
            this.inventory.selectedRocket.beginUseLerpDown -= Time.deltaTime * 1.5f;
        }
    }

    /// <summary>
    /// Button presses start equipment use only in the Playing state. The switch matches the exact
    /// state value, so a state holding Playing combined with another flag reaches none of these
    /// cases.
    /// </summary>
    void HandleOn_ButtonDown(string buttonName)
    {
        switch (this.stateGameCurrent)
        {
        case GameState.TitleScreen:
            break;
        case GameState.LevelSelect:
            break;
        case GameState.Playing:
            if (buttonName == "ParachuteButton")
            {
                this.BeginUsingEquipment(this.inventory.selectedChute);
            }
            if (buttonName == "SpringButton")
            {
                this.BeginUsingEquipment(this.inventory.selectedSpring);
            }
            if (buttonName == "RocketButton")
            {
                this.BeginUsingEquipment(this.inventory.selectedRocket);
            }
            break;
        case GameState.Crashed:
            break;
        case GameState.FinishLine:
            break;
        }
    }

    /// <summary>
    /// Handles button releases, grouped by game state. Each button test is a separate if, so one
    /// call can match several checks that share a name. Panels are checked through dictInterface,
    /// so a button only works while its panel is active.
    /// </summary>
    void HandleOn_ButtonUp(string buttonName)
    {
        Debug.Log("Is handle on button up still used? Yes!");
        switch (this.stateGameCurrent)
        {
        case GameState.TitleScreen:
            if (buttonName == "DeveloperMode")
            {
                this.DisableAllInterfaces();
                this.dictInterface["Developer"].SetActive(true);
            }
            if (this.dictInterface["Developer"].activeSelf && buttonName == "Option1")
            {
                this.ChangeGameState(GameState.Playing);
            }
            // Option2 resets Coins to 0 and clears every star key. The loops build "Star" + world
            // + "-" + stage + "-" + slot for worlds 1–4, stages 1–6 and slots 1–9, for example
            // "Star2-3-7", which makes 4 × 6 × 9 = 216 keys. Option4 sets the same keys to 1.
            if (this.dictInterface["Developer"].activeSelf && buttonName == "Option2")
            {
                LanvoTia.PlayerPrefs.SetInt("Coins", 0);
                for (int w = 0; w < 4; w++)
                {
                    for (int s = 0; s < 6; s++)
                    {
                        for (int n = 0; n < 9; n++)
                        {
                            LanvoTia.PlayerPrefs.SetInt("Star" + (w + 1).ToString() + "-" + (s + 1).ToString() + "-" + (n + 1).ToString(), 0);
                        }
                    }
                }
            }
            if (this.dictInterface["Developer"].activeSelf && buttonName == "Option3")
            {
                LanvoTia.PlayerPrefs.SetInt("Coins", 1000);
            }
            if (this.dictInterface["Developer"].activeSelf && buttonName == "Option4")
            {
                for (int w = 0; w < 4; w++)
                {
                    for (int s = 0; s < 6; s++)
                    {
                        for (int n = 0; n < 9; n++)
                        {
                            LanvoTia.PlayerPrefs.SetInt("Star" + (w + 1).ToString() + "-" + (s + 1).ToString() + "-" + (n + 1).ToString(), 1);
                        }
                    }
                }
            }
            if (buttonName == "GameObjectBegin")
            {
                this.ChangeGameState(GameState.LevelSelect);
            }
            if (buttonName == "Equipment")
            {
                this.DisableAllInterfaces();
                this.dictInterface["Equipment"].SetActive(true);
            }
            // The six equipment tab buttons each show one sub-panel and hide the other five, so
            // exactly one of them is visible after any tab press.
            if (this.dictInterface["Equipment"].activeSelf && buttonName == "ButtonSettings")
            {
                this.dictInterface["EquipmentSettings"].SetActive(true);
                this.dictInterface["EquipmentWheels"].SetActive(false);
                this.dictInterface["EquipmentRockets"].SetActive(false);
                this.dictInterface["EquipmentParachutes"].SetActive(false);
                this.dictInterface["EquipmentSprings"].SetActive(false);
                this.dictInterface["EquipmentCharacters"].SetActive(false);
            }
            if (this.dictInterface["Equipment"].activeSelf && buttonName == "ButtonWheels")
            {
                this.dictInterface["EquipmentSettings"].SetActive(false);
                this.dictInterface["EquipmentWheels"].SetActive(true);
                this.dictInterface["EquipmentRockets"].SetActive(false);
                this.dictInterface["EquipmentParachutes"].SetActive(false);
                this.dictInterface["EquipmentSprings"].SetActive(false);
                this.dictInterface["EquipmentCharacters"].SetActive(false);
            }
            if (this.dictInterface["Equipment"].activeSelf && buttonName == "ButtonRockets")
            {
                this.dictInterface["EquipmentSettings"].SetActive(false);
                this.dictInterface["EquipmentWheels"].SetActive(false);
                this.dictInterface["EquipmentRockets"].SetActive(true);
                this.dictInterface["EquipmentParachutes"].SetActive(false);
                this.dictInterface["EquipmentSprings"].SetActive(false);
                this.dictInterface["EquipmentCharacters"].SetActive(false);
            }
            if (this.dictInterface["Equipment"].activeSelf && buttonName == "ButtonParachutes")
            {
                this.dictInterface["EquipmentSettings"].SetActive(false);
                this.dictInterface["EquipmentWheels"].SetActive(false);
                this.dictInterface["EquipmentRockets"].SetActive(false);
                this.dictInterface["EquipmentParachutes"].SetActive(true);
                this.dictInterface["EquipmentSprings"].SetActive(false);
                this.dictInterface["EquipmentCharacters"].SetActive(false);
            }
            if (this.dictInterface["Equipment"].activeSelf && buttonName == "ButtonSprings")
            {
                this.dictInterface["EquipmentSettings"].SetActive(false);
                this.dictInterface["EquipmentWheels"].SetActive(false);
                this.dictInterface["EquipmentRockets"].SetActive(false);
                this.dictInterface["EquipmentParachutes"].SetActive(false);
                this.dictInterface["EquipmentSprings"].SetActive(true);
                this.dictInterface["EquipmentCharacters"].SetActive(false);
            }
            if (this.dictInterface["Equipment"].activeSelf && buttonName == "ButtonPlayers")
            {
                this.dictInterface["EquipmentSettings"].SetActive(false);
                this.dictInterface["EquipmentWheels"].SetActive(false);
                this.dictInterface["EquipmentRockets"].SetActive(false);
                this.dictInterface["EquipmentParachutes"].SetActive(false);
                this.dictInterface["EquipmentSprings"].SetActive(false);
                this.dictInterface["EquipmentCharacters"].SetActive(true);
            }
            // Quality_N selects Unity quality level N - 1, for example Quality_3 selects level 2,
            // and stores that level under "QualitySettings".
            if (this.dictInterface["EquipmentSettings"].activeSelf && buttonName == "Quality_1")
            {
                QualitySettings.SetQualityLevel(0);
                LanvoTia.PlayerPrefs.SetInt("QualitySettings", 0);
            }
            if (this.dictInterface["EquipmentSettings"].activeSelf && buttonName == "Quality_2")
            {
                QualitySettings.SetQualityLevel(1);
                LanvoTia.PlayerPrefs.SetInt("QualitySettings", 1);
            }
            if (this.dictInterface["EquipmentSettings"].activeSelf && buttonName == "Quality_3")
            {
                QualitySettings.SetQualityLevel(2);
                LanvoTia.PlayerPrefs.SetInt("QualitySettings", 2);
            }
            if (this.dictInterface["EquipmentSettings"].activeSelf && buttonName == "Quality_4")
            {
                QualitySettings.SetQualityLevel(3);
                LanvoTia.PlayerPrefs.SetInt("QualitySettings", 3);
            }
            if (this.dictInterface["EquipmentSettings"].activeSelf && buttonName == "Quality_5")
            {
                QualitySettings.SetQualityLevel(4);
                LanvoTia.PlayerPrefs.SetInt("QualitySettings", 4);
            }
            // Sound is toggled through the main camera's AudioListener, and the new state is
            // stored under "Sound" as 1 for on or 0 for off.
            if (this.dictInterface["EquipmentSettings"].activeSelf && buttonName == "Sound_OnOff")
            {
                if (Camera.main.GetComponent<AudioListener>().enabled)
                {
                    Camera.main.GetComponent<AudioListener>().enabled = false;
                    LanvoTia.PlayerPrefs.SetInt("Sound", 0);
                }
                else
                {
                    Camera.main.GetComponent<AudioListener>().enabled = true;
                    LanvoTia.PlayerPrefs.SetInt("Sound", 1);
                }
            }

            // The Coins and Stats screens fill their texts where needed and replace the camera
            // path with a single node. That node moves to a named position and look-at target and
            // ends by proximity, with a threshold of 0.
            if (buttonName == "Coins")
            {
                this.DisableAllInterfaces();
                this.dictInterface["Coins"].SetActive(true);
                this.textStoreCoinBank.text = LanvoTia.PlayerPrefs.GetInt("Coins").ToString();
                this.textStoreStarBank.text = this.GetTotalStars().ToString();

                this.cameraMan.Clear();
                CameraNode n = new CameraNode();
                n.targetPosition = this.dictCamera["CameraPositionCoins"];
                n.targetLookAt = this.dictCamera["CameraLookAtTargetCoins"];
                n.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                n.speedLookAt = 1.0f;
                n.speedPosition = 2.0f;
                n.proximityThreasholdForPosition = 0.0f;
                n.mode = CameraNode.IterateMode.Proximity;
                this.cameraMan.AddNode(n);
            }

            if (buttonName == "Stats")
            {
                this.DisableAllInterfaces();
                this.dictInterface["Statistics"].SetActive(true);

                this.cameraMan.Clear();
                CameraNode n = new CameraNode();
                n.targetPosition = this.dictCamera["CameraPositionsStats"];
                n.targetLookAt = this.dictCamera["CameraLookAtTargetStats"];
                n.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                n.speedLookAt = 1.0f;
                n.speedPosition = 2.0f;
                n.proximityThreasholdForPosition = 0.0f;
                n.mode = CameraNode.IterateMode.Proximity;
                this.cameraMan.AddNode(n);
            }

            if (buttonName == "Back")
            {
                this.ChangeGameState(GameState.TitleScreen);
            }
            break;
        case GameState.LevelSelect:
            // The level name is the stored world number, a dash and the slot number, so world 2
            // slot 3 loads "2-3" and then switches to Playing.
            int intSelectedWorld = LanvoTia.PlayerPrefs.GetInt("SelectedWorld");
            if (buttonName == "GameObjectLevelSlot1")
            {
                this.LoadLevel(intSelectedWorld.ToString() + "-1");
                this.ChangeGameState(GameState.Playing);
            }
            if (buttonName == "GameObjectLevelSlot2")
            {
                this.LoadLevel(intSelectedWorld.ToString() + "-2");
                this.ChangeGameState(GameState.Playing);
            }
            if (buttonName == "GameObjectLevelSlot3")
            {
                this.LoadLevel(intSelectedWorld.ToString() + "-3");
                this.ChangeGameState(GameState.Playing);
            }
            if (buttonName == "GameObjectLevelSlot4")
            {
                this.LoadLevel(intSelectedWorld.ToString() + "-4");
                this.ChangeGameState(GameState.Playing);
            }
            if (buttonName == "GameObjectLevelSlot5")
            {
                this.LoadLevel(intSelectedWorld.ToString() + "-5");
                this.ChangeGameState(GameState.Playing);
            }
            if (buttonName == "GameObjectLevelSlot6")
            {
                this.LoadLevel(intSelectedWorld.ToString() + "-6");
                this.ChangeGameState(GameState.Playing);
            }
            // The arrows change the selected world only within 1 to 4, then rebuild the level
            // select interface for the new world.
            if (buttonName == "RightArrow" && intSelectedWorld < 4)
            {
                LanvoTia.PlayerPrefs.SetInt("SelectedWorld", intSelectedWorld + 1);
                this.ChangeInterface(InterfaceState.LevelSelect);
            }
            if (buttonName == "LeftArrow" && intSelectedWorld > 1)
            {
                LanvoTia.PlayerPrefs.SetInt("SelectedWorld", intSelectedWorld - 1);
                this.ChangeInterface(InterfaceState.LevelSelect);
            }
            if (buttonName == "Back")
            {
                this.ChangeGameState(GameState.TitleScreen);
            }
            break;
        case GameState.Playing:
        case GameState.Crashed:
            // Play and crash buttons are ignored while no spring object exists.
            if (this.goSpring == null)
            {
                return;
            }
            // Releasing the parachute button closes the chute through EndUsingEquipment, which
            // also restores the time scale for Parachute_4.
            if (buttonName == "ParachuteButton")
            {
                this.EndUsingEquipment(this.inventory.selectedChute);
            }
            if (buttonName == "RocketButton")
            {
            }
            // Reload restarts the level by entering Playing again; Back goes to level select from
            // play, but to the title screen from the finish line.
            if (buttonName == "GameObjectReload")
            {
                this.ChangeGameState(GameState.Playing);
            }
            if (buttonName == "Back")
            {
                this.ChangeGameState(GameState.LevelSelect);
            }
            break;
        case GameState.FinishLine:
            if (buttonName == "GameObjectReload")
            {
                this.ChangeGameState(GameState.Playing);
            }
            if (buttonName == "Back")
            {
                this.ChangeGameState(GameState.TitleScreen);
            }
            break;
        default:
            break;
        }
    }

#endregion

    #region Unity Code

	/// <summary>
	/// Unity calls OnDisable when this component or its object is disabled and OnDestroy when it is
	/// destroyed; both bodies here do nothing.
	/// </summary>
	private void OnDisable()
	{
	}

    void OnDestroy()
    {
    }

	#endregion
}
