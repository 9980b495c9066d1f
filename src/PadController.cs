/*
 * Polls up to four joysticks each frame through Unity's Input manager and turns each recognised
 * device's buttons and axes into a ControllerPacket. Callers then ask it for held, newly pressed
 * or analog state. Update copies the current packets into the old array, rereads the device names,
 * refills the packets of matched devices and zeroes small stick values. Edge queries compare the
 * two arrays, so they describe the change between the last two Updates. Start must run before
 * Update or any query, because it creates the packet arrays. Per-pad methods take a zero-based
 * slot, while Unity's joystick names count from 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PadController : MonoBehaviour
{
    /// <summary>
    /// Returns the count from the last Update, the number of device names capped at four; it is 0
    /// before the first Update.
    /// </summary>
    public int PadCount()
    {
        return mActivePadCount;
    }
    /// <summary>
    /// True when the device name in slot id contains any entry of mPADS. id must be below the name
    /// count from the last Update, and the name array is null before the first Update. For example,
    /// a name of "Controller (Wireless Gamepad F710)" matches the second entry.
    /// </summary>
    public bool KnownPad(int id)
    {
        bool found = false;
        foreach(string element in mPADS)
        {
            if(mPadName[id].Contains(element))
            {
                found = true;
            }
        }

        return found;
    }
    
    static int mMAXCONTROLLERS = 4;			// for the sake of just forgetting about it
    static string mVersion = "0.03";
    
    /// <summary>
    /// Set each Update to Math.Min(name count, 4); the all-pad queries loop only over this many
    /// slots.
    /// </summary>
    private int mActivePadCount;

    // lazy, initialized in the first frame
    private ControllerPacket[] mPadData;
    /// <summary>
    /// Snapshot of the previous frame's packets, refreshed at the start of each Update.
    /// getAnalogPress also writes its left-stick Y value.
    /// </summary>
    private ControllerPacket[] mPadDataOld;
    /// <summary>
    /// Device names in Unity's slot order; index i is read through the joystick i+1 names.
    /// </summary>
    private string[] mPadName;
    /// <summary>
    /// Matched by substring. Update dispatches by index: entries 0 and 4 use the shield layout, and
    /// entries 1 to 3 use the Xbox layout, so reordering this array changes which reader a device
    /// gets.
    /// </summary>
    private string[] mPADS = {"NVIDIA Corporation NVIDIA Controller v01", "Controller (Wireless Gamepad F710)", "XBOX 360 For Windows", "Afterglow Gamepad for Xbox 360", "Broadcom Bluetooth HID"};
    
    // ---------------------------------------------
    void Start () 
    {
        // All four slots get packets whatever the number of connected devices, so queries on an
        // unused slot return default values rather than hitting null.
        mPadData = new ControllerPacket[mMAXCONTROLLERS];
        mPadDataOld = new ControllerPacket[mMAXCONTROLLERS];
        for(int i = 0; i < mMAXCONTROLLERS; i++){
            mPadData[i] = new ControllerPacket();
            mPadDataOld[i] = new ControllerPacket();
        }

    }

    // ---------------------------------------------
    void Update () 
    {

        // Copying before reading makes mPadDataOld hold exactly what the previous frame ended
        // with, which isPressed, wasDown and getAnalogPress rely on.
        for (int i = 0; i < mMAXCONTROLLERS; i++)
        {
            mPadData[i].CopyTo(mPadDataOld[i]);    
        }

        mPadName = Input.GetJoystickNames();
        // For example, six reported names give 4 active slots and one name gives 1.
        mActivePadCount = Math.Min(mPadName.Length, mMAXCONTROLLERS);

        // A name that matches no entry is not read, so its packet keeps the values it last held. A
        // name that matches several entries runs several readers, and the last one wins.
        for(int id = 0; id < mActivePadCount; id++){
            if(mPadName[id].Contains(mPADS[0]))
            {
                readSHIELDPAD(id);
            }
            if(mPadName[id].Contains(mPADS[1])){
                readXBOX360(id);
            }
            if(mPadName[id].Contains(mPADS[2])){
                readXBOX360(id);
            }
            if(mPadName[id].Contains(mPADS[3])){
                readXBOX360(id);
            }
            if(mPadName[id].Contains(mPADS[4])){
                readSHIELDPAD(id);
            }

            // Filtering runs after the reader, so every query and the zero checks in
            // getAnalogPress see dead-zoned stick values.
            filterAnalogs(id);
        }

    }

    /// <summary>
    /// Dead zone: any stick axis with magnitude below 0.2 becomes 0, so -0.15 turns into 0 and 0.25
    /// is kept. Triggers are not filtered.
    /// </summary>
    void filterAnalogs(int id){
        float threshold = 0.2f;
        if(Mathf.Abs(mPadData[id].leftStickX)<threshold){
            mPadData[id].leftStickX = 0f;
        }
        if(Mathf.Abs(mPadData[id].leftStickY)<threshold){
            mPadData[id].leftStickY = 0f;
        }
        if(Mathf.Abs(mPadData[id].rightStickX)<threshold){
            mPadData[id].rightStickX = 0f;
        }
        if(Mathf.Abs(mPadData[id].rightStickY)<threshold){
            mPadData[id].rightStickY = 0f;
        }
    }

    /// <summary>
    /// Fills slot id from the one-based joystick number, so slot 0 reads "joystick 1 button k" and
    /// axes named like "1_X axis". Those axis names must exist in the project's input settings. The
    /// d-pad comes from the 6th axis (negative is left) and the 7th axis (positive is up). The
    /// triggers come from the 9th and 10th axes, and pause is button 7.
    /// </summary>
    void readXBOX360(int id)
    {
        string ids = (id+1).ToString();
        mPadData[id].butX = 	(Input.GetButton("joystick "+ids+" button 2")==true)?true:false;		
        mPadData[id].butY 	= 	(Input.GetButton("joystick "+ids+" button 3")==true)?true:false;		
        mPadData[id].butA 	= 	(Input.GetButton("joystick "+ids+" button 0")==true)?true:false;		
        mPadData[id].butB 	= 	(Input.GetButton("joystick "+ids+" button 1")==true)?true:false;		
        mPadData[id].leftTop 	= 	(Input.GetButton("joystick "+ids+" button 4")==true)?true:false;		
        mPadData[id].rightTop 	= 	(Input.GetButton("joystick "+ids+" button 5")==true)?true:false;		
        mPadData[id].leftAsDown	= 	(Input.GetButton("joystick "+ids+" button 8")==true)?true:false;		
        mPadData[id].rightAsDown= 	(Input.GetButton("joystick "+ids+" button 9")==true)?true:false;		


        mPadData[id].leftStickX = 	Input.GetAxis (ids+"_X axis");			
        mPadData[id].leftStickY = 	Input.GetAxis (ids+"_Y axis");			
        mPadData[id].rightStickX = 	Input.GetAxis (ids+"_4th axis");	
        mPadData[id].rightStickY = 	Input.GetAxis (ids+"_5th axis");	

        float val = 1*Input.GetAxis (ids+"_6th axis");
        mPadData[id].left 	= 	(val<0f)?true:false;
        mPadData[id].right 	= 	(val>0f)?true:false;

        val = 1*Input.GetAxis (ids+"_7th axis");
        mPadData[id].up		= 	(val>0f)?true:false;
        mPadData[id].down	=	(val<0f)?true:false;

        mPadData[id].leftTrigger = 	Input.GetAxis (ids+"_9th axis");
        mPadData[id].rightTrigger = Input.GetAxis(ids+"_10th axis");

        mPadData[id].pause 	= 	(Input.GetButton("joystick "+ids+" button 7")==true)?true:false;	

    }
    /// <summary>
    /// Same packet fields with a different layout. The face buttons are 12 to 15, the right stick
    /// is the 3rd and 4th axes, and the d-pad is the 5th and 6th axes with negative meaning up. The
    /// triggers are the 10th and 11th axes, and pause is button 0. It leaves both stick-click
    /// fields unchanged.
    /// </summary>
    void readIOS(int id)
    {
        string ids = (id+1).ToString();
        mPadData[id].butX = 	(Input.GetButton("joystick "+ids+" button 15")==true)?true:false;		
        mPadData[id].butY 	= 	(Input.GetButton("joystick "+ids+" button 12")==true)?true:false;		
        mPadData[id].butA 	= 	(Input.GetButton("joystick "+ids+" button 14")==true)?true:false;		
        mPadData[id].butB 	= 	(Input.GetButton("joystick "+ids+" button 13")==true)?true:false;		
        mPadData[id].leftTop 	= 	(Input.GetButton("joystick "+ids+" button 8")==true)?true:false;		
        mPadData[id].rightTop 	= 	(Input.GetButton("joystick "+ids+" button 9")==true)?true:false;		


        mPadData[id].leftStickX = 	Input.GetAxis (ids+"_X axis");			
        mPadData[id].leftStickY = 	Input.GetAxis (ids+"_Y axis");			
        mPadData[id].rightStickX = 	Input.GetAxis (ids+"_3rd axis");	
        mPadData[id].rightStickY = 	Input.GetAxis (ids+"_4th axis");	

        float val = 1*Input.GetAxis (ids+"_5th axis");
        mPadData[id].left 	= 	(val<0f)?true:false;
        mPadData[id].right 	= 	(val>0f)?true:false;

        val = 1*Input.GetAxis (ids+"_6th axis");
        mPadData[id].up		= 	(val<0f)?true:false;
        mPadData[id].down	=	(val>0f)?true:false;

        mPadData[id].leftTrigger = 	Input.GetAxis (ids+"_10th axis");
        mPadData[id].rightTrigger = Input.GetAxis(ids+"_11th axis");

        mPadData[id].pause 	= 	(Input.GetButton("joystick "+ids+" button 0")==true)?true:false;			
    }

    /// <summary>
    /// Same buttons as the Xbox reader for the face, shoulder and stick-click fields. The axes
    /// differ: the right stick is the 3rd and 4th axes, and the d-pad is the 5th and 6th axes with
    /// negative vertical meaning up. The triggers are swapped in order (13th left, 12th right), and
    /// pause is button 10.
    /// </summary>
    void readSHIELDPAD(int id)
    {
        string ids = (id+1).ToString();
        mPadData[id].butX = 	(Input.GetButton("joystick "+ids+" button 2")==true)?true:false;		
        mPadData[id].butY 	= 	(Input.GetButton("joystick "+ids+" button 3")==true)?true:false;		
        mPadData[id].butA 	= 	(Input.GetButton("joystick "+ids+" button 0")==true)?true:false;		
        mPadData[id].butB 	= 	(Input.GetButton("joystick "+ids+" button 1")==true)?true:false;		
        mPadData[id].leftTop 	= 	(Input.GetButton("joystick "+ids+" button 4")==true)?true:false;		
        mPadData[id].rightTop 	= 	(Input.GetButton("joystick "+ids+" button 5")==true)?true:false;		
        mPadData[id].leftAsDown	= 	(Input.GetButton("joystick "+ids+" button 8")==true)?true:false;		
        mPadData[id].rightAsDown= 	(Input.GetButton("joystick "+ids+" button 9")==true)?true:false;		


        mPadData[id].leftStickX = 	Input.GetAxis (ids+"_X axis");	// <--shield		
        mPadData[id].leftStickY = 	Input.GetAxis (ids+"_Y axis");			
        mPadData[id].rightStickX = 	Input.GetAxis (ids+"_3rd axis");		//<--- shield
        mPadData[id].rightStickY = 	Input.GetAxis (ids+"_4th axis");	

        float val = 1*Input.GetAxis (ids+"_5th axis");	// <--shield
        mPadData[id].left 	= 	(val<0f)?true:false;
        mPadData[id].right 	= 	(val>0f)?true:false;

        val = 1*Input.GetAxis (ids+"_6th axis");
        mPadData[id].up		= 	(val<0f)?true:false;
        mPadData[id].down	=	(val>0f)?true:false;

        mPadData[id].leftTrigger = 	Input.GetAxis (ids+"_13th axis");// <--shield
        mPadData[id].rightTrigger = Input.GetAxis(ids+"_12th axis");// <--shield

        mPadData[id].pause 	= 	(Input.GetButton("joystick "+ids+" button 10")==true)?true:false;			// <--shield

    }

    /// <summary>
    /// Builds a two-line text dump of the mapped state of slot id through isDown and getAnalog.
    /// Each button shows 1 or 0, then the filtered analog values follow, and a blank line ends it.
    /// </summary>
    string DebugPadData(int id)
    {
        string output = " ";
        output += "X:"+(isDown(id,ControllerButtons.BUTX)==true?"1":"0");
        output += " Y:"+(isDown(id,ControllerButtons.BUTY)==true?"1":"0");
        output += " A:"+(isDown(id,ControllerButtons.BUTA)==true?"1":"0");
        output += " B:"+(isDown(id,ControllerButtons.BUTB)==true?"1":"0");
        output += " L: "+(isDown(id,ControllerButtons.LEFT)==true?"1":"0");
        output += " R:"+(isDown(id,ControllerButtons.RIGHT)==true?"1":"0");
        output += " U:"+(isDown(id,ControllerButtons.UP)==true?"1":"0");
        output += " D:"+(isDown(id,ControllerButtons.DOWN)==true?"1":"0");
        output += " LT:"+(isDown(id,ControllerButtons.LEFTTOP)==true?"1":"0");
        output += " RT:"+(isDown(id,ControllerButtons.RIGHTTOP)==true?"1":"0");
        output += " LAS:"+(isDown(id,ControllerButtons.LAS_BUTTON)==true?"1":"0");
        output += " RAS:"+(isDown(id,ControllerButtons.RAS_BUTTON)==true?"1":"0");
        output += " Pause:"+(isDown(id,ControllerButtons.PAUSE)==true?"1":"0");
        output += "\n";
        output += "LX:"+(getAnalog(id,ControllerAnalogs.LEFTX).ToString());
        output += " LY:"+(getAnalog(id,ControllerAnalogs.LEFTY).ToString());
        output += " RX:"+(getAnalog(id,ControllerAnalogs.RIGHTX).ToString());
        output += " RY:"+(getAnalog(id,ControllerAnalogs.RIGHTY).ToString());
        output += " LTRIG:"+(getAnalog(id,ControllerAnalogs.LEFTTRIGGER).ToString());
        output += " RTRIG:"+(getAnalog(id,ControllerAnalogs.RIGHTTRIGGER).ToString());
        output += "\n\n";
        return output;
    }

    /// <summary>
    /// Dumps raw buttons 0 to 19 and axes X to 13th of a slot without any mapping. This shows which
    /// raw inputs a new device uses, so it can be added to mPADS with a matching reader.
    /// </summary>
    string DebugPadUnknown(int id)
    {
        string ids = (id+1).ToString();
        string output = " ";
        output += " but0:"+(Input.GetButton("joystick "+ids+" button 0")==true?"1":"0");
        output += " but1:"+(Input.GetButton("joystick "+ids+" button 1")==true?"1":"0");
        output += " but2:"+(Input.GetButton("joystick "+ids+" button 2")==true?"1":"0");
        output += " but3:"+(Input.GetButton("joystick "+ids+" button 3")==true?"1":"0");
        output += " but4:"+(Input.GetButton("joystick "+ids+" button 4")==true?"1":"0");
        output += " but5:"+(Input.GetButton("joystick "+ids+" button 5")==true?"1":"0");
        output += " but6:"+(Input.GetButton("joystick "+ids+" button 6")==true?"1":"0");
        output += " but7:"+(Input.GetButton("joystick "+ids+" button 7")==true?"1":"0");
        output += " but8:"+(Input.GetButton("joystick "+ids+" button 8")==true?"1":"0");
        output += " but9:"+(Input.GetButton("joystick "+ids+" button 9")==true?"1":"0");
        output += " but10:"+(Input.GetButton("joystick "+ids+" button 10")==true?"1":"0");
        output += " but11:"+(Input.GetButton("joystick "+ids+" button 11")==true?"1":"0");
        output += " but12:"+(Input.GetButton("joystick "+ids+" button 12")==true?"1":"0");
        output += " but13:"+(Input.GetButton("joystick "+ids+" button 13")==true?"1":"0");
        output += " but14:"+(Input.GetButton("joystick "+ids+" button 14")==true?"1":"0");
        output += " but15:"+(Input.GetButton("joystick "+ids+" button 15")==true?"1":"0");
        output += " but16:"+(Input.GetButton("joystick "+ids+" button 16")==true?"1":"0");
        output += " but17:"+(Input.GetButton("joystick "+ids+" button 17")==true?"1":"0");
        output += " but18:"+(Input.GetButton("joystick "+ids+" button 18")==true?"1":"0");
        output += " but19:"+(Input.GetButton("joystick "+ids+" button 19")==true?"1":"0");
        output += "\n";	
        output += " X axis:"+(Input.GetAxis (ids+"_X axis"));			
        output += " Y axis:"+(Input.GetAxis (ids+"_Y axis"));			
        output += " 3rd axis:"+(Input.GetAxis (ids+"_3rd axis"));		
        output += " 4th axis:"+(Input.GetAxis (ids+"_4th axis"));		
        output += " 5th axis:"+(Input.GetAxis (ids+"_5th axis"));		
        output += " 6th axis:"+(Input.GetAxis (ids+"_6th axis"));		
        output += " 7th axis:"+(Input.GetAxis (ids+"_7th axis"));		
        output += " 8th axis:"+(Input.GetAxis (ids+"_8th axis"));		
        output += " 9th axis:"+(Input.GetAxis (ids+"_9th axis"));		
        output += "10th axis:"+(Input.GetAxis (ids+"_10th axis"));		
        output += "11th axis:"+(Input.GetAxis (ids+"_11th axis"));		
        output += "12th axis:"+(Input.GetAxis (ids+"_12th axis"));		
        output += "13th axis:"+(Input.GetAxis (ids+"_13th axis"));		
        output += "\n\n";

        return output;

    }


    void OnGUI()
    {

    }

    // ---------------------------------------------
    public float getAnalogPress(int id, ControllerAnalogs c)
    {
        // For most axes, returns the value only on the frame it leaves zero: old 0 and now 0.8
        // returns 0.8, and on the next frame old 0.8 returns 0. Anything else returns 0.
        switch (c)
        {
            case ControllerAnalogs.LEFTX:
                if (mPadData[id].leftStickX != 0f && mPadDataOld[id].leftStickX == 0f)
                    return mPadData[id].leftStickX;
                break;
            case ControllerAnalogs.LEFTY:
                // Left Y instead fires whenever the magnitude grows past the stored old value, and
                // then stores it. So old 0.3 and now -0.6 returns -0.6, while a second call in the
                // same frame returns 0 because old is now -0.6.
                if (Math.Abs(mPadData[id].leftStickY) > Math.Abs(mPadDataOld[id].leftStickY))
                {
                    mPadDataOld[id].leftStickY = mPadData[id].leftStickY;
                    return mPadData[id].leftStickY;
                }
                break;
            case ControllerAnalogs.RIGHTX:
                if (mPadData[id].rightStickX != 0f && mPadDataOld[id].rightStickX == 0f)
                    return mPadData[id].rightStickX;
                break;
            case ControllerAnalogs.RIGHTY:
                if (mPadData[id].rightStickY != 0f && mPadDataOld[id].rightStickY == 0f)
                    return mPadData[id].rightStickY;
                break;
            case ControllerAnalogs.LEFTTRIGGER:
                if (mPadData[id].leftTrigger != 0f && mPadDataOld[id].leftTrigger == 0f)
                    return mPadData[id].leftTrigger;
                break;
            case ControllerAnalogs.RIGHTTRIGGER:
                if (mPadData[id].rightTrigger != 0f && mPadDataOld[id].rightTrigger == 0f)
                    return mPadData[id].rightTrigger;
                break;

        }
        return 0f;
    }

    /// <summary>
    /// Held state as of the previous Update; a button with no case here returns false.
    /// </summary>
    public bool wasDown(int id, ControllerButtons b)
    {
        switch (b)
        {
            case ControllerButtons.LAS_BUTTON:
                return mPadDataOld[id].leftAsDown;
            case ControllerButtons.RAS_BUTTON:
                return mPadDataOld[id].rightAsDown;
            case ControllerButtons.BUTX:
                return mPadDataOld[id].butX;
            case ControllerButtons.BUTY:
                return mPadDataOld[id].butY;
            case ControllerButtons.BUTA:
                return mPadDataOld[id].butA;
            case ControllerButtons.BUTB:
                return mPadDataOld[id].butB;
            case ControllerButtons.UP:
                return mPadDataOld[id].up;
            case ControllerButtons.DOWN:
                return mPadDataOld[id].down;
            case ControllerButtons.LEFT:
                return mPadDataOld[id].left;
            case ControllerButtons.RIGHT:
                return mPadDataOld[id].right;
            case ControllerButtons.LEFTTOP:
                return mPadDataOld[id].leftTop;
            case ControllerButtons.RIGHTTOP:
                return mPadDataOld[id].rightTop;
            case ControllerButtons.PAUSE:
                return mPadDataOld[id].pause;

        }
        return false;
    }

    /// <summary>
    /// Held state from the latest Update; a button with no case here returns false.
    /// </summary>
    public bool isDown(int id, ControllerButtons b)
    {
        switch (b)
        {
            case ControllerButtons.LAS_BUTTON:
                return mPadData[id].leftAsDown;
            case ControllerButtons.RAS_BUTTON:
                return mPadData[id].rightAsDown;
            case ControllerButtons.BUTX:
                return mPadData[id].butX;
            case ControllerButtons.BUTY:
                return mPadData[id].butY;
            case ControllerButtons.BUTA:
                return mPadData[id].butA;
            case ControllerButtons.BUTB:
                return mPadData[id].butB;
            case ControllerButtons.UP:
                return mPadData[id].up;
            case ControllerButtons.DOWN:
                return mPadData[id].down;
            case ControllerButtons.LEFT:
                return mPadData[id].left;
            case ControllerButtons.RIGHT:
                return mPadData[id].right;
            case ControllerButtons.LEFTTOP:
                return mPadData[id].leftTop;
            case ControllerButtons.RIGHTTOP:
                return mPadData[id].rightTop;
            case ControllerButtons.PAUSE:
                return mPadData[id].pause;

        }
        return false;
    }

    /// <summary>
    /// Rising edge: true only when the button is down now and was up in the previous Update. Held
    /// over frames reading false, true, true, it returns true only on the second. isD and was are
    /// declared in the first case and reused, since all switch sections share one scope.
    /// </summary>
    public bool isPressed(int id, ControllerButtons b)
    {
        switch (b)
        {
            case ControllerButtons.LAS_BUTTON:
                bool isD = mPadData[id].leftAsDown;
                bool was = !(mPadDataOld[id].leftAsDown);
                return isD && was;
            case ControllerButtons.RAS_BUTTON:
                isD = mPadData[id].rightAsDown;
                was = !(mPadDataOld[id].rightAsDown);
                return isD && was;
            case ControllerButtons.BUTX:
                isD = mPadData[id].butX;
                was = !(mPadDataOld[id].butX);
                return isD && was;
            case ControllerButtons.BUTY:
                isD = mPadData[id].butY;
                was = !(mPadDataOld[id].butY);
                return isD && was;
            case ControllerButtons.BUTA:
                isD = mPadData[id].butA;
                was = !(mPadDataOld[id].butA);
                return isD && was;
            case ControllerButtons.BUTB:
                isD = mPadData[id].butB;
                was = !(mPadDataOld[id].butB);
                return isD && was;
            case ControllerButtons.UP:
                isD = mPadData[id].up;
                was = !(mPadDataOld[id].up);
                return isD && was;
            case ControllerButtons.DOWN:
                isD = mPadData[id].down;
                was = !(mPadDataOld[id].down);
                return isD && was;
            case ControllerButtons.LEFT:
                isD = mPadData[id].left;
                was = !(mPadDataOld[id].left);
                return isD && was;
            case ControllerButtons.RIGHT:
                isD = mPadData[id].right;
                was = !(mPadDataOld[id].right);
                return isD && was;
            case ControllerButtons.LEFTTOP:
                isD = mPadData[id].leftTop;
                was = !(mPadDataOld[id].leftTop);
                return isD && was;
            case ControllerButtons.RIGHTTOP:
                isD = mPadData[id].rightTop;
                was = !(mPadDataOld[id].rightTop);
                return isD && was;
            case ControllerButtons.PAUSE:
                isD = mPadData[id].pause;
                was = !(mPadDataOld[id].pause);
                return isD && was;

        }
        return false;
    }

    /// <summary>
    /// Current value after the dead zone for sticks; triggers come back as read.
    /// </summary>
    public float getAnalog(int id, ControllerAnalogs c)
    {
        switch (c)
        {
            case ControllerAnalogs.LEFTX:
                return mPadData[id].leftStickX;
            case ControllerAnalogs.LEFTY:
                return mPadData[id].leftStickY;
            case ControllerAnalogs.RIGHTX:
                return mPadData[id].rightStickX;
            case ControllerAnalogs.RIGHTY:
                return mPadData[id].rightStickY;
            case ControllerAnalogs.LEFTTRIGGER:
                return mPadData[id].leftTrigger;
            case ControllerAnalogs.RIGHTTRIGGER:
                return mPadData[id].rightTrigger;
        }
        return 0f;
    }

    /// <summary>
    /// True if the button is held on any active slot; slots at or beyond the active count are
    /// ignored.
    /// </summary>
    public bool isDown(ControllerButtons b)
    {
        for (int i = 0; i < mActivePadCount; i++)
        {
            if (isDown(i, b))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True if any active slot had the button go down this frame.
    /// </summary>
    public bool isPressed(ControllerButtons b)
    {
        for (int i = 0; i < mActivePadCount; i++)
        {
            if (isPressed(i, b))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sums the axis over all active slots and clamps the total to [-1, 1]. Pads at 0.7 and 0.6
    /// give 1, opposite pads at 0.5 and -0.5 cancel to 0, and no pads give 0.
    /// </summary>
    public float getAnalog(ControllerAnalogs c)
    {
        float val = 0;
        for (int i = 0; i < mActivePadCount; i++)
        {
            val += getAnalog(i, c);
        }

        if (val < -1f) val = -1f;
        if (val > 1f) val = 1f;
        return val;
    }
}
