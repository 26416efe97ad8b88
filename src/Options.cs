/*
 * Options panel. Start loads the current controls, volumes and ButtonsVisible into the widgets.
 * Update cycles the control type on each click and writes it to playerCtrl. While a volume slider
 * or its button is held, Update copies the slider value into MusicManager every frame. OnActivate
 * saves the checkbox state as ButtonsVisible.
 */
using UnityEngine;

public class Options : PanelController
{
    public MyButtonNGUI controls;
    public MyButtonNGUI soundButton;
    public MyButtonNGUI musicButton;
    public MyButtonNGUI soundSlider;
    public MyButtonNGUI musicSlider;

    public UILabel controlsLabel;

    ControlType currentControls;
    
    public UISlider sound;
    public UISlider music;    

    public UICheckbox buttonsCheck;

    public override void Show()
    {
        base.Show();
        UpdateControlsLabel();
    }

    void Start()
    {
        currentControls = SceneController.Instance.playerCtrl.Controls;
       
        music.sliderValue = MusicManager.Instance.MusicVolume;
        sound.sliderValue = MusicManager.Instance.SoundVolume;
        buttonsCheck.isChecked = DataFile.Instance.ButtonsVisible;

        UpdateControlsLabel();
    }

    void Update()
    {
        backButtonCheck();

        if (controls.Clicked)
        {
            controls.Clicked = false;

            // Steps through the enum in declared order. Reaching All wraps back to Buttons, so All
            // is never applied.
            currentControls++;
            if (currentControls == ControlType.All)
            {
                currentControls = ControlType.Buttons;
            }
            SceneController.Instance.playerCtrl.Controls = currentControls;
            UpdateControlsLabel();            
        }

        if (musicButton.Hold || musicSlider.Hold)
        {
            MusicManager.Instance.MusicVolume = music.sliderValue;
        }
        if (soundButton.Hold || soundSlider.Hold)
        {
            MusicManager.Instance.SoundVolume = sound.sliderValue;
        }
    }

    void OnActivate(bool newState)
    {
        DataFile.Instance.ButtonsVisible = newState;
        Debug.Log("Buttons state: " + newState);
    }

    void UpdateControlsLabel()
    {
        // The checkbox is shown only for Buttons, matching HUD, which reads ButtonsVisible only
        // with button controls. Any other value leaves the label unchanged.
        switch (currentControls)
        {
            case ControlType.Accelerometer:
                controlsLabel.text = "Accelerometer";
                buttonsCheck.gameObject.SetActiveRecursively(false);
                break;
            case ControlType.Buttons:
                controlsLabel.text = "Buttons";
                buttonsCheck.gameObject.SetActiveRecursively(true);
                break;
            case ControlType.Swipe:
                controlsLabel.text = "Finger swipe";
                buttonsCheck.gameObject.SetActiveRecursively(false);
                break;
        }
    }
}
