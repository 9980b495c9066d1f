/*
 * Handles value changes of the coin shop and equipment toggles in one method, choosing what to do
 * from the toggle's GameObject name. A coin card spends the saved "Coins" balance to unlock an
 * item and saves a 1 under that item's key. A main category toggle shows its panel, hides the
 * others and refreshes the locked or unlocked overlays of items 2 to 4 from those same keys. It
 * also switches the saved selection back on. An item toggle inside the active panel becomes the
 * saved selection and shows its sprite on the category button. State is shared through
 * LanvoTia.PlayerPrefs keys, the goInterface panel objects and textEquipmentItemInfo, and the item
 * branches only react once a category branch has activated its panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class Game : MonoBehaviour
{
    //============================================================
    public void Toggle_ValueChange( Object objToggle )
    //============================================================
    {
        // The argument must be a GameObject carrying a Toggle, because the cast throws for any
        // other Object. Every branch below is chosen by the toggle's GameObject name, so renaming
        // a toggle in the scene disconnects it from this method.
        Toggle toggle = ((GameObject)objToggle).GetComponent<Toggle>();
        // Holds a full item key such as "Hero_3" in the category sections, but only a numeric
        // suffix such as "3" in the final item loop.
        string itemkeyRaw;
        // Reused as the loop counter of each section and as the stored quality value in Settings;
        // each for loop resets it, so leftover values don't carry between sections.
        int intTemp;

        Button button;
        GameObject goTemp;
        RectTransform rtTemp;
        Image image;
        Text text;
        SpriteState spriteState;

        //============================================================
        // Shop_Coin
        //============================================================
        if ( toggle.name.Contains( "Coin" ) && toggle.isOn && dictEquipmentStore[toggle.name].isUnlocked == false )
        {
            // This runs only when the card is switched on and its item is still locked, so an
            // owned card does nothing here. Both dictionaries are indexed directly, so every
            // toggle whose name contains "Coin" needs an entry in dictEquipmentStore, and that
            // entry's itemkey must exist in inventory.dictEquipment.
            var itemCost = inventory.dictEquipment[dictEquipmentStore[toggle.name].itemkey].coins;
            // A balance equal to the cost is enough: with 100 coins and a cost of 100 the purchase
            // goes through and leaves 0.
            if ( LanvoTia.PlayerPrefs.GetInt("Coins") >= itemCost )
            {
                // Example: with 250 coins and a cost of 100, the new balance stored is 150. The
                // balance is read again here instead of reusing the value from the check.
                LanvoTia.PlayerPrefs.SetInt("Coins", LanvoTia.PlayerPrefs.GetInt("Coins") - itemCost );

                // Clearing the cost label, swapping in the plain card background and showing the
                // item's own sprite gives the card its owned look. These paths expect the card
                // directly under GUI/Coins/Canvas with the same name as the toggle.
                GameObject.Find("GUI/Coins/Canvas/" + toggle.name + "/Background/Cost").GetComponent<Text>().text = string.Empty;
                GameObject.Find("GUI/Coins/Canvas/" + toggle.name + "/Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Coins/CoinCard_Background");
                GameObject.Find("GUI/Coins/Canvas/" + toggle.name + "/Background/Checkmark").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Coins/" + dictEquipmentStore[toggle.name].itemkey);

                // The bought card stays on and is made non-interactable, so it can't be switched
                // off or bought again from the UI.
                Toggle toggleTemp = GameObject.Find("GUI/Coins/Canvas/" + toggle.name).GetComponent<Toggle>();
                toggleTemp.isOn = true;
                toggleTemp.interactable = false;

                // Both the in-memory flag and the saved key are set. The flag stops a repeat
                // purchase in this session. The saved value of 1 is what the category scans below
                // read, where 0 means locked.
                dictEquipmentStore[toggle.name].isUnlocked = true;
                LanvoTia.PlayerPrefs.SetInt(dictEquipmentStore[toggle.name].itemkey, 1);

                // The bank label is refreshed from storage after the deduction, so it shows the
                // reduced balance.
                GameObject.Find("GUI/Coins/Canvas/ButtonCoinBank/Text").GetComponent<Text>().text = LanvoTia.PlayerPrefs.GetInt("Coins").ToString();

                // Both outcomes play their sound through the AudioSource on the main camera, so
                // that component must be present.
                Camera.main.GetComponent<AudioSource>().PlayOneShot( audioStoreBuy );

                ShowQuickInfo( inventory.dictEquipment[dictEquipmentStore[toggle.name].itemkey].name + " unlocked!", new Vector4(1f, 1f, 1f, 1f), 46 );
            }
            else
            {
                Camera.main.GetComponent<AudioSource>().PlayOneShot( audioStoreCantAfford );
                ShowQuickInfo( "Not enough coins!", new Vector4(1f, 1f, 1f, 1f), 46 );
                // Turning the toggle back off can raise this same value-change event again. That
                // call sees isOn false, and every branch in this method requires isOn, so it
                // changes nothing.
                toggle.isOn = false;
            }
        }


        // Settings is the only category that does not save LastEquipmentMainToggle or move the
        // EventSystem selection. It clears the item info text instead, since no item is shown.
        if ( toggle.name == "ToggleSettings" && toggle.isOn )
        {
            // Exactly one panel is active after each category branch. The item loop at the end
            // checks activeSelf to learn which category is showing, so these calls must come
            // before any item toggle is handled.
            goInterfaceSettings.SetActive( true );
            goInterfaceWheels.SetActive( false );
            goInterfaceRockets.SetActive( false );
            goInterfaceParachutes.SetActive( false );
            goInterfaceSprings.SetActive( false );
            goInterfaceCharacters.SetActive( false );
            goInterfaceVehicles.SetActive( false );
            textEquipmentItemInfo.text = string.Empty;

            goTemp = GameObject.Find("GUI/Equipment/Canvas/Settings/ImageSettings");
            rtTemp = goTemp.GetComponent<RectTransform>();
            image = goTemp.GetComponent<Image>();
            // The tween config gets the current anchored position. Vector2 is a value type, so
            // this is a copy, and the 300-unit upward shift on the next line does not change it.
            // Doing the shift first would hand the config the displaced position instead.
            Go.addTween( new GoTween( rtTemp,
                                     0.75f,
                                     new GoTweenConfig().vector2Prop ("anchoredPosition", rtTemp.anchoredPosition)
                                                         .setEaseType( GoEaseType.BounceInOut ) ) );
            rtTemp.anchoredPosition += new Vector2(0, 300);


            // The stored value is compared with 0, 2 and 4 below. The button that matches gets its
            // On sprite and is disabled; the other two get Off sprites and stay clickable. Any
            // other stored value leaves all three Off and clickable.
            intTemp = LanvoTia.PlayerPrefs.GetInt( "QualitySettings" );


            goTemp = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityLow");
            button = goTemp.GetComponent<Button>();
            if ( intTemp == 0 )
            {
                button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityLow_On");
                button.interactable = false;
            }
            else
            {
                button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityLow_Off");
                button.interactable = true;
            }

            goTemp = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityMed");
            button = goTemp.GetComponent<Button>();
            if ( intTemp == 2 )
            {
                button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityMed_On");
                button.interactable = false;
            }
            else
            {
                button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityMed_Off");
                button.interactable = true;
            }

            goTemp = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityHigh");
            button = goTemp.GetComponent<Button>();
            if ( intTemp == 4 )
            {
                button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityHigh_On");
                button.interactable = false;
            }
            else
            {
                button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityHigh_Off");
                button.interactable = true;
            }


            goTemp = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonSound");
            button = goTemp.GetComponent<Button>();
            // Any volume above zero counts as sound on. In each state the pressed sprite shows the
            // opposite of the normal sprite, and the hover sprite matches the current state.
            if ( AudioListener.volume > 0 )
            {
                button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_On");
                // SpriteState is a struct, so this edits a copy. The change only takes effect when
                // the copy is written back to button.spriteState after the if/else.
                spriteState = button.spriteState;
                spriteState.highlightedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_On_Hover");
                spriteState.pressedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_Off");
            }
            else
            {
                button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_Off");
                spriteState = button.spriteState;
                spriteState.highlightedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_Off_Hover");
                spriteState.pressedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_On");
            }
            button.spriteState = spriteState;


            goTemp = GameObject.Find("GUI/Equipment/Canvas/Settings/ControlTypeText");
            text = goTemp.GetComponent<Text>();
            // Only the AnchoredJoystickSlider interface shows "Precision"; every other value of
            // selectedInputInterface shows "Basic".
            if ( selectedInputInterface == (int)InputInterface.AnchoredJoystickSlider )
            {
                text.text = "Precision";
            }
            else
            {
                text.text = "Basic";
            }
        }


        //============================================================
        // Characters
        //============================================================
        if ( toggle.name == "ToggleCharacters" && toggle.isOn )
        {
            goInterfaceSettings.SetActive( false );
            goInterfaceWheels.SetActive( false );
            goInterfaceRockets.SetActive( false );
            goInterfaceParachutes.SetActive( false );
            goInterfaceSprings.SetActive( false );
            goInterfaceVehicles.SetActive( false );

            // The other six panels are hidden first, then Characters is shown, which leaves the
            // same one-active-panel state as the other branches.
            goInterfaceCharacters.SetActive( true );

            // Every category branch except Settings records its own name under this key.
            LanvoTia.PlayerPrefs.SetString( "LastEquipmentMainToggle", "Characters" );
            // The object to focus is found by appending the saved SelectedHero key to the toggle
            // prefix, so "Hero_2" gives ToggleHero_2. If no object has that name, Find returns
            // null and the EventSystem selection is cleared.
            EventSystem.current.SetSelectedGameObject (GameObject.Find("GUI/Equipment/Canvas/Characters/ToggleGroupCharacters/Toggle" + LanvoTia.PlayerPrefs.GetString("SelectedHero")));

            goTemp = GameObject.Find("GUI/Equipment/Canvas/Characters/ImageCharacters");
            rtTemp = goTemp.GetComponent<RectTransform>();
            image = goTemp.GetComponent<Image>();
            Go.addTween( new GoTween( rtTemp,
                                     0.75f,
                                     new GoTweenConfig().vector2Prop ("anchoredPosition", rtTemp.anchoredPosition)
                                                         .setEaseType( GoEaseType.BounceInOut ) ) );
            rtTemp.anchoredPosition += new Vector2(0, 300);


            // Only items 2, 3 and 4 are checked, because the loop stops before 5. Item 1 is never
            // locked or unlocked here and keeps the state set in the scene. A saved value of 0
            // means locked; any other value means unlocked.
            for ( intTemp = 2; intTemp < 5; intTemp++ )
            {
                itemkeyRaw = "Hero_" + intTemp.ToString();
                if ( LanvoTia.PlayerPrefs.GetInt( itemkeyRaw ) == 0 )
                {
                    // A locked character gets the wide locked card, moved to (-1, 1) in local
                    // space, and its toggle is made non-interactable so it can't be chosen.
                    GameObject.Find("GUI/Equipment/Canvas/Characters/ToggleGroupCharacters/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/CoinCard_LockedWide" );
                    GameObject.Find("GUI/Equipment/Canvas/Characters/ToggleGroupCharacters/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().transform.localPosition = new Vector3(-1, 1, 0);
                    GameObject.Find("GUI/Equipment/Canvas/Characters/ToggleGroupCharacters/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = false;
                }
                else
                {
                    // An unlocked item shows the sprite from GUI/Coins named after its key. This
                    // is the same name the coin shop loads for its card.
                    GameObject.Find("GUI/Equipment/Canvas/Characters/ToggleGroupCharacters/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/" + itemkeyRaw );
                    GameObject.Find("GUI/Equipment/Canvas/Characters/ToggleGroupCharacters/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = true;
                }
            }

            // Only the last character of the saved key is kept, so "Hero_3" becomes "3" and
            // selects ToggleHero_3. This works only for single-digit suffixes. An empty saved
            // string makes Substring receive -1 and throw.
            itemkeyRaw = LanvoTia.PlayerPrefs.GetString( "SelectedHero" );
            itemkeyRaw = itemkeyRaw.Substring( itemkeyRaw.Length - 1 );
            // If this toggle reports its change to this method, the item loop at the end handles
            // it, because the characters panel is already active by this point.
            GameObject.Find("GUI/Equipment/Canvas/Characters/ToggleGroupCharacters/ToggleHero_"+itemkeyRaw).GetComponent<Toggle>().isOn = true;
            // The info text shows the display name of the saved selection, so the saved key must
            // exist in inventory.dictEquipment.
            textEquipmentItemInfo.text = inventory.dictEquipment[LanvoTia.PlayerPrefs.GetString("SelectedHero")].name;
        }

        //============================================================
        // Wheels
        //============================================================
        if ( toggle.name == "ToggleWheels" && toggle.isOn )
        {
            goInterfaceSettings.SetActive( false );
            goInterfaceWheels.SetActive( true );
            goInterfaceRockets.SetActive( false );
            goInterfaceParachutes.SetActive( false );
            goInterfaceSprings.SetActive( false );
            goInterfaceCharacters.SetActive( false );
            goInterfaceVehicles.SetActive( false );

            LanvoTia.PlayerPrefs.SetString( "LastEquipmentMainToggle", "Wheels" );
            // The object is found the same way as for characters, but here the whole saved key is
            // appended, as in "Wheel_2" giving ToggleWheel_2.
            EventSystem.current.SetSelectedGameObject (GameObject.Find("GUI/Equipment/Canvas/Wheels/ToggleGroupWheels/Toggle" + LanvoTia.PlayerPrefs.GetString("SelectedWheels")));

            // Besides being selected, the saved wheel's toggle receives a pointer-down event
            // directly. Its IPointerDownHandler components run as if it were pressed, and no
            // matching pointer-up is sent.
            var pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(GameObject.Find("GUI/Equipment/Canvas/Wheels/ToggleGroupWheels/Toggle" + LanvoTia.PlayerPrefs.GetString("SelectedWheels")),
                                  pointer,
                                  ExecuteEvents.pointerDownHandler);

            goTemp = GameObject.Find("GUI/Equipment/Canvas/Wheels/ImageWheels");
            rtTemp = goTemp.GetComponent<RectTransform>();
            image = goTemp.GetComponent<Image>();
            Go.addTween( new GoTween( rtTemp,
                                     0.75f,
                                     new GoTweenConfig().vector2Prop ("anchoredPosition", rtTemp.anchoredPosition)
                                                         .setEaseType( GoEaseType.BounceInOut ) ) );
            // The same tween-then-shift order as the other categories: the config holds the
            // original position and the image starts 300 units higher.
            rtTemp.anchoredPosition += new Vector2(0, 300);


            // This uses the same 0-means-locked scan as characters, but with the narrow locked
            // card and no position change.
            for ( intTemp = 2; intTemp < 5; intTemp++ )
            {
                itemkeyRaw = "Wheel_" + intTemp.ToString();
                if ( LanvoTia.PlayerPrefs.GetInt( itemkeyRaw ) == 0 )
                {
                    GameObject.Find("GUI/Equipment/Canvas/Wheels/ToggleGroupWheels/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/CoinCard_Locked" );
                    GameObject.Find("GUI/Equipment/Canvas/Wheels/ToggleGroupWheels/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = false;
                }
                else
                {
                    GameObject.Find("GUI/Equipment/Canvas/Wheels/ToggleGroupWheels/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/" + itemkeyRaw );
                    GameObject.Find("GUI/Equipment/Canvas/Wheels/ToggleGroupWheels/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = true;
                }
            }

            // The saved key must name an existing toggle, because Find returning null would make
            // GetComponent throw here.
            GameObject.Find("GUI/Equipment/Canvas/Wheels/ToggleGroupWheels/Toggle"+ LanvoTia.PlayerPrefs.GetString("SelectedWheels")).GetComponent<Toggle>().isOn = true;
            // The item name shown comes from the saved key, not from which toggle ended up on.
            textEquipmentItemInfo.text = inventory.dictEquipment[LanvoTia.PlayerPrefs.GetString("SelectedWheels")].name;
        }

        //============================================================
        // Rockets
        //============================================================
        if ( toggle.name == "ToggleRockets" && toggle.isOn )
        {
            goInterfaceSettings.SetActive( false );
            goInterfaceWheels.SetActive( false );
            goInterfaceRockets.SetActive( true );
            goInterfaceParachutes.SetActive( false );
            goInterfaceSprings.SetActive( false );
            goInterfaceCharacters.SetActive( false );
            goInterfaceVehicles.SetActive( false );

            LanvoTia.PlayerPrefs.SetString( "LastEquipmentMainToggle", "Rockets" );
            // Rockets save and restore their selection under SelectedRocket. Its value is a full
            // key such as "Rocket_3", appended directly to the toggle prefix.
            EventSystem.current.SetSelectedGameObject (GameObject.Find("GUI/Equipment/Canvas/Rockets/ToggleGroupRockets/Toggle" + LanvoTia.PlayerPrefs.GetString("SelectedRocket")));

            goTemp = GameObject.Find("GUI/Equipment/Canvas/Rockets/ImageRockets");
            rtTemp = goTemp.GetComponent<RectTransform>();
            image = goTemp.GetComponent<Image>();
            Go.addTween( new GoTween( rtTemp,
                                     0.75f,
                                     new GoTweenConfig().vector2Prop ("anchoredPosition", rtTemp.anchoredPosition)
                                                         .setEaseType( GoEaseType.BounceInOut ) ) );
            rtTemp.anchoredPosition += new Vector2(0, 300);


            // Rocket_2 to Rocket_4 are scanned with the same rule: a saved 0 locks the item and
            // disables its toggle.
            for ( intTemp = 2; intTemp < 5; intTemp++ )
            {
                itemkeyRaw = "Rocket_" + intTemp.ToString();
                if ( LanvoTia.PlayerPrefs.GetInt( itemkeyRaw ) == 0 )
                {
                    GameObject.Find("GUI/Equipment/Canvas/Rockets/ToggleGroupRockets/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/CoinCard_Locked" );
                    GameObject.Find("GUI/Equipment/Canvas/Rockets/ToggleGroupRockets/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = false;
                }
                else
                {
                    GameObject.Find("GUI/Equipment/Canvas/Rockets/ToggleGroupRockets/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/" + itemkeyRaw );
                    GameObject.Find("GUI/Equipment/Canvas/Rockets/ToggleGroupRockets/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = true;
                }
            }

            // Switching the saved rocket on sets the visible selection in the rockets panel.
            GameObject.Find("GUI/Equipment/Canvas/Rockets/ToggleGroupRockets/Toggle"+ LanvoTia.PlayerPrefs.GetString("SelectedRocket")).GetComponent<Toggle>().isOn = true;
            textEquipmentItemInfo.text = inventory.dictEquipment[LanvoTia.PlayerPrefs.GetString("SelectedRocket")].name;
        }

        //============================================================
        // Parachutes
        //============================================================
        if ( toggle.name == "ToggleParachutes" && toggle.isOn )
        {
            goInterfaceSettings.SetActive( false );
            goInterfaceWheels.SetActive( false );
            goInterfaceRockets.SetActive( false );
            goInterfaceParachutes.SetActive( true );
            goInterfaceSprings.SetActive( false );
            goInterfaceCharacters.SetActive( false );
            goInterfaceVehicles.SetActive( false );

            LanvoTia.PlayerPrefs.SetString( "LastEquipmentMainToggle", "Parachutes" );
            // Parachutes follow the rockets pattern, with their selection saved under
            // SelectedParachute.
            EventSystem.current.SetSelectedGameObject (GameObject.Find("GUI/Equipment/Canvas/Parachutes/ToggleGroupParachutes/Toggle" + LanvoTia.PlayerPrefs.GetString("SelectedParachute")));

            goTemp = GameObject.Find("GUI/Equipment/Canvas/Parachutes/ImageParachutes");
            rtTemp = goTemp.GetComponent<RectTransform>();
            image = goTemp.GetComponent<Image>();
            Go.addTween( new GoTween( rtTemp,
                                     0.75f,
                                     new GoTweenConfig().vector2Prop ("anchoredPosition", rtTemp.anchoredPosition)
                                                         .setEaseType( GoEaseType.BounceInOut ) ) );
            rtTemp.anchoredPosition += new Vector2(0, 300);


            // Parachute_2 to Parachute_4 are checked; Parachute_1 keeps its scene state.
            for ( intTemp = 2; intTemp < 5; intTemp++ )
            {
                itemkeyRaw = "Parachute_" + intTemp.ToString();
                if ( LanvoTia.PlayerPrefs.GetInt( itemkeyRaw ) == 0 )
                {
                    GameObject.Find("GUI/Equipment/Canvas/Parachutes/ToggleGroupParachutes/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/CoinCard_Locked" );
                    GameObject.Find("GUI/Equipment/Canvas/Parachutes/ToggleGroupParachutes/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = false;
                }
                else
                {
                    GameObject.Find("GUI/Equipment/Canvas/Parachutes/ToggleGroupParachutes/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/" + itemkeyRaw );
                    GameObject.Find("GUI/Equipment/Canvas/Parachutes/ToggleGroupParachutes/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = true;
                }
            }

            // The saved parachute key must match an existing toggle and an inventory entry, or the
            // two lookups here throw.
            GameObject.Find("GUI/Equipment/Canvas/Parachutes/ToggleGroupParachutes/Toggle"+ LanvoTia.PlayerPrefs.GetString("SelectedParachute")).GetComponent<Toggle>().isOn = true;
            textEquipmentItemInfo.text = inventory.dictEquipment[LanvoTia.PlayerPrefs.GetString("SelectedParachute")].name;
        }

        //============================================================
        // Springs
        //============================================================
        if ( toggle.name == "ToggleSprings" && toggle.isOn )
        {
            goInterfaceSettings.SetActive( false );
            goInterfaceWheels.SetActive( false );
            goInterfaceRockets.SetActive( false );
            goInterfaceParachutes.SetActive( false );
            goInterfaceSprings.SetActive( true );
            goInterfaceCharacters.SetActive( false );
            goInterfaceVehicles.SetActive( false );

            LanvoTia.PlayerPrefs.SetString( "LastEquipmentMainToggle", "Springs" );
            // Springs use SelectedSpring and the same full-key toggle naming as wheels, rockets
            // and parachutes.
            EventSystem.current.SetSelectedGameObject (GameObject.Find("GUI/Equipment/Canvas/Springs/ToggleGroupSprings/Toggle" + LanvoTia.PlayerPrefs.GetString("SelectedSpring")));

            goTemp = GameObject.Find("GUI/Equipment/Canvas/Springs/ImageSprings");
            rtTemp = goTemp.GetComponent<RectTransform>();
            image = goTemp.GetComponent<Image>();
            Go.addTween( new GoTween( rtTemp,
                                     0.75f,
                                     new GoTweenConfig().vector2Prop ("anchoredPosition", rtTemp.anchoredPosition)
                                                         .setEaseType( GoEaseType.BounceInOut ) ) );
            rtTemp.anchoredPosition += new Vector2(0, 300);


            // Spring_2 to Spring_4 are checked with the narrow locked card.
            for ( intTemp = 2; intTemp < 5; intTemp++ )
            {
                itemkeyRaw = "Spring_" + intTemp.ToString();
                if ( LanvoTia.PlayerPrefs.GetInt( itemkeyRaw ) == 0 )
                {
                    GameObject.Find("GUI/Equipment/Canvas/Springs/ToggleGroupSprings/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/CoinCard_Locked" );
                    GameObject.Find("GUI/Equipment/Canvas/Springs/ToggleGroupSprings/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = false;
                }
                else
                {
                    GameObject.Find("GUI/Equipment/Canvas/Springs/ToggleGroupSprings/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/" + itemkeyRaw );
                    GameObject.Find("GUI/Equipment/Canvas/Springs/ToggleGroupSprings/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = true;
                }
            }

            // This restores the saved spring as the checked toggle and shows its name.
            GameObject.Find("GUI/Equipment/Canvas/Springs/ToggleGroupSprings/Toggle"+ LanvoTia.PlayerPrefs.GetString("SelectedSpring")).GetComponent<Toggle>().isOn = true;
            textEquipmentItemInfo.text = inventory.dictEquipment[LanvoTia.PlayerPrefs.GetString("SelectedSpring")].name;
        }

        //============================================================
        // Vehicles
        //============================================================
        if ( toggle.name == "ToggleVehicles" && toggle.isOn )
        {
            goInterfaceSettings.SetActive( false );
            goInterfaceWheels.SetActive( false );
            goInterfaceRockets.SetActive( false );
            goInterfaceParachutes.SetActive( false );
            goInterfaceSprings.SetActive( false );
            goInterfaceCharacters.SetActive( false );
            goInterfaceVehicles.SetActive( true );

            LanvoTia.PlayerPrefs.SetString( "LastEquipmentMainToggle", "Vehicles" );
            // The panel and objects are named Vehicles, but the selection key is SelectedTransport
            // and item keys use the Transport_ prefix.
            EventSystem.current.SetSelectedGameObject (GameObject.Find("GUI/Equipment/Canvas/Vehicles/ToggleGroupVehicles/Toggle" + LanvoTia.PlayerPrefs.GetString("SelectedTransport")));

            goTemp = GameObject.Find("GUI/Equipment/Canvas/Vehicles/ImageTransports");
            rtTemp = goTemp.GetComponent<RectTransform>();
            image = goTemp.GetComponent<Image>();
            Go.addTween( new GoTween( rtTemp,
                                     0.75f,
                                     new GoTweenConfig().vector2Prop ("anchoredPosition", rtTemp.anchoredPosition)
                                                         .setEaseType( GoEaseType.BounceInOut ) ) );
            rtTemp.anchoredPosition += new Vector2(0, 300);


            for ( intTemp = 2; intTemp < 5; intTemp++ )
            {
                itemkeyRaw = "Transport_" + intTemp.ToString();
                if ( LanvoTia.PlayerPrefs.GetInt( itemkeyRaw ) == 0 )
                {
                    // Like characters, locked vehicles use the wide locked card with the same (-1,
                    // 1) local offset.
                    GameObject.Find("GUI/Equipment/Canvas/Vehicles/ToggleGroupVehicles/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/CoinCard_LockedWide" );
                    GameObject.Find("GUI/Equipment/Canvas/Vehicles/ToggleGroupVehicles/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().transform.localPosition = new Vector3(-1, 1, 0);
                    GameObject.Find("GUI/Equipment/Canvas/Vehicles/ToggleGroupVehicles/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = false;
                }
                else
                {
                    GameObject.Find("GUI/Equipment/Canvas/Vehicles/ToggleGroupVehicles/Toggle" + itemkeyRaw + "/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/" + itemkeyRaw );
                    GameObject.Find("GUI/Equipment/Canvas/Vehicles/ToggleGroupVehicles/Toggle" + itemkeyRaw).GetComponent<Toggle>().interactable = true;
                }
            }

            // As with characters, the toggle name is rebuilt from the last character of the saved
            // key, so "Transport_4" gives ToggleTransport_4.
            itemkeyRaw = LanvoTia.PlayerPrefs.GetString( "SelectedTransport" );
            itemkeyRaw = itemkeyRaw.Substring( itemkeyRaw.Length - 1 );
            GameObject.Find("GUI/Equipment/Canvas/Vehicles/ToggleGroupVehicles/ToggleTransport_"+itemkeyRaw).GetComponent<Toggle>().isOn = true;
            textEquipmentItemInfo.text = inventory.dictEquipment[LanvoTia.PlayerPrefs.GetString("SelectedTransport")].name;
        }



        //============================================================
        // Individual Equipment Type
        //============================================================
        for (intTemp = 1; intTemp <= 4; intTemp++)
        {
            // Suffixes 1 to 4 are tried, so item 1, which the category scans never lock, can be
            // selected here. Each branch below puts its own prefix in front of this suffix.
            itemkeyRaw = intTemp.ToString();

            //============================================================
            // Individual Wheels
            //============================================================
            if ( goInterfaceWheels.activeSelf && toggle.name == "ToggleWheel_" + itemkeyRaw && toggle.isOn )
            {
                // A matching name is not enough: the wheels panel must be active, so a wheel
                // toggle only counts after the Wheels category branch has run. An unknown key is
                // skipped without saving a selection.
                if ( inventory.dictEquipment.ContainsKey("Wheel_" + itemkeyRaw ) )
                {
                    // Choosing an item shows its name and saves it as the selection the Wheels
                    // category branch switches back on later. It also copies the item's sprite
                    // onto the main Wheels toggle's overlay.
                    textEquipmentItemInfo.text = inventory.dictEquipment["Wheel_" + itemkeyRaw].name;
                    LanvoTia.PlayerPrefs.SetString( "SelectedWheels", "Wheel_" + itemkeyRaw );
                    GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleWheels/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/Wheel_" + itemkeyRaw );
                }
                // Setting the counter to 4 ends the loop after this pass, because the increment
                // then makes it 5, so at most one item branch acts per call.
                intTemp = 4;
            }

            //============================================================
            // Individual Rockets
            //============================================================
            if ( goInterfaceRockets.activeSelf && toggle.name == "ToggleRocket_" + itemkeyRaw && toggle.isOn )
            {
                // Rockets follow the wheels pattern and save their selection under SelectedRocket.
                if ( inventory.dictEquipment.ContainsKey("Rocket_" + itemkeyRaw ) )
                {
                    textEquipmentItemInfo.text = inventory.dictEquipment["Rocket_" + itemkeyRaw].name;
                    LanvoTia.PlayerPrefs.SetString( "SelectedRocket", "Rocket_" + itemkeyRaw );
                    GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleRockets/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/Rocket_" + itemkeyRaw );
                }
                else
                {
                    // Rockets are the only category that logs a missing key; the other checked
                    // categories skip it without a message.
                    Debug.Log("Doesn't cointain Rocket" + itemkeyRaw);
                }
                intTemp = 4;
            }

            //============================================================
            // Individual Parachutes
            //============================================================
            if ( goInterfaceParachutes.activeSelf && toggle.name == "ToggleParachute_" + itemkeyRaw && toggle.isOn )
            {
                // Parachute selection is saved under SelectedParachute, and its sprite is copied
                // onto the main Parachutes toggle.
                if ( inventory.dictEquipment.ContainsKey("Parachute_" + itemkeyRaw ) )
                {
                    textEquipmentItemInfo.text = inventory.dictEquipment["Parachute_" + itemkeyRaw].name;
                    LanvoTia.PlayerPrefs.SetString( "SelectedParachute", "Parachute_" + itemkeyRaw );
                    GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleParachutes/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/Parachute_" + itemkeyRaw );
                }
                intTemp = 4;
            }

            //============================================================
            // Individual Springs
            //============================================================
            if ( goInterfaceSprings.activeSelf && toggle.name == "ToggleSpring_" + itemkeyRaw && toggle.isOn )
            {
                // Spring selection is saved under SelectedSpring only when the key exists in the
                // inventory.
                if ( inventory.dictEquipment.ContainsKey("Spring_" + itemkeyRaw ) )
                {
                    textEquipmentItemInfo.text = inventory.dictEquipment["Spring_" + itemkeyRaw].name;
                    LanvoTia.PlayerPrefs.SetString( "SelectedSpring", "Spring_" + itemkeyRaw );
                    GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleSprings/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/Spring_" + itemkeyRaw );
                }
                intTemp = 4;
            }

            //============================================================
            // Individual Characters
            //============================================================
            if ( goInterfaceCharacters.activeSelf && toggle.name == "ToggleHero_" + itemkeyRaw && toggle.isOn )
            {
                // Characters skip the ContainsKey check, so Hero_1 to Hero_4 must all be in
                // inventory.dictEquipment or this lookup throws.
                textEquipmentItemInfo.text = inventory.dictEquipment["Hero_" + itemkeyRaw].name;
                LanvoTia.PlayerPrefs.SetString( "SelectedHero", "Hero_" + itemkeyRaw );
                GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleCharacters/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/Hero_" + itemkeyRaw );

                intTemp = 4;
            }

            //============================================================
            // Individual Vehicles
            //============================================================
            if ( goInterfaceVehicles.activeSelf && toggle.name == "ToggleTransport_" + itemkeyRaw && toggle.isOn )
            {
                // Vehicles also index directly, so Transport_1 to Transport_4 must all exist. The
                // selection is saved under SelectedTransport, the key the Vehicles category branch
                // reads back.
                textEquipmentItemInfo.text = inventory.dictEquipment["Transport_" + itemkeyRaw].name;
                LanvoTia.PlayerPrefs.SetString( "SelectedTransport", "Transport_" + itemkeyRaw );
                GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleVehicles/Background/Overlay").GetComponent<Image>().sprite = Resources.Load<Sprite>( "GUI/Coins/Transport_" + itemkeyRaw );

                // This ends the loop after the vehicle match, like the other item branches.
                intTemp = 4;
            }

        }

    }
    //============================================================
}
