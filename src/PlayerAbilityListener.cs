/*
 * Applies the player's mode and ability events to its light, movement components and visuals, and
 * sizes the sound wave by speed. Light mode enables LightMovement, shows the sphere and sets the
 * light to full intensity. Sound mode swaps to SoundMovement, hides the sphere by zeroing its
 * scale, dims the light and shows the wave.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAbilityListener : MonoBehaviour {

	const float minSoundWave = 0.3f;
	const float maxSoundWave = 0.4f;

    public Light playerLight;

    public GameObject SoundWaveObj;
	public GameObject SphereObj;
	public Rigidbody rb;

    private LightMovement lightm;
    private SoundMovement soundm;

    private float maxLightIntensity = 1.8f;
    private float soundLightIntensity = 1f;

    void Awake()
    {
        lightm = GetComponent<LightMovement>();
        soundm = GetComponent<SoundMovement>();
    }

	void Update()
	{
		float newScale = VELTEREL_Utilities.GetLinearlyInterpolatedYForX(rb.velocity.magnitude,0,minSoundWave,5,maxSoundWave);
		// The clamp keeps the wave's uniform scale within 0.3 to 0.4 however fast the rigidbody
		// moves. The interpolation is given speed 0 for 0.3 and speed 5 for 0.4.
		newScale = Mathf.Clamp (newScale, minSoundWave, maxSoundWave);
		SoundWaveObj.transform.localScale = new Vector3 (newScale, newScale, newScale);
	}

    void OnEnable()
    {
        // Subscribing here lets a listener already in the scene receive the Light mode that
        // ModeSwitch.Start broadcasts.
        ModeSwitch.onModeSwitch += ModeSwitch_onModeSwitch;
        ModeSwitch.onAbilityUse += ModeSwitch_onAbilityUse;
    }

    void OnDisable()
    {
        ModeSwitch.onModeSwitch -= ModeSwitch_onModeSwitch;
        ModeSwitch.onAbilityUse -= ModeSwitch_onAbilityUse;
    }

    void ModeSwitch_onModeSwitch(WavyModeType mode)
    {
        switch (mode)
        {
            case WavyModeType.Light:

				SoundWaveObj.SetActive(false);
			
				lightm.enabled = true;
				soundm.enabled = false;
				SphereObj.transform.localScale = Vector3.one;
				playerLight.intensity = maxLightIntensity;
				
                break;

            case WavyModeType.Sound:

				playerLight.intensity = soundLightIntensity;

				soundm.enabled = true;
				lightm.enabled = false;

				SphereObj.transform.localScale = Vector3.zero;
				
				SoundWaveObj.SetActive(true);

                break;
        }
    }

    void ModeSwitch_onAbilityUse(WavyAbilityType ability)
    {
        switch (ability)
        {
            case WavyAbilityType.EMP:

                ShowEmpBlastEffect();

                break;

            case WavyAbilityType.Xray:

                break;
        }
    }

    void CheckCurrentMode()
    {
        // Reapplies the shared current mode through the same handler the event uses.
        ModeSwitch_onModeSwitch(ModeSwitch.currMode);
    }

    void ShowEmpBlastEffect()
    {
        GameObject empBlastObj = Singleton<ObjectPool>.Instance.GetItemFromPool("EMP", "EmpBlastSphere");
        // The blast object starts at zero scale and is placed at the player before Initialize runs
        // on it.
        empBlastObj.transform.localScale = Vector3.zero;
        empBlastObj.transform.position = transform.position;
        empBlastObj.GetComponent<EmpBlastSphere>().Initialize();
    }

}
