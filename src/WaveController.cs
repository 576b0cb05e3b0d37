/*
 * Links the knob to three VectrosityWave components on this object, a row of light-ray images, and
 * the intro sounds. Start captures the waves' current setups, subscribes to the button and to the
 * manager's fade events, and adds a hidden CanvasGroup to "VectorCanvas". On each knob step, the
 * rays up to that index light up, the waves tween toward the preset for that step, and knob and
 * loop sounds play. Reaching the last position blocks the knob and ends the welcome screen. The
 * float path instead blends directly between the captured start setups and waveEndSetup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using BriraTro;
using System.Collections;

public class WaveController : MonoBehaviour {

	VectrosityWave[] waves;
	WaveSetup[] waveStartSetups ;
	[SerializeField]
	WaveSetup waveEndSetup;
	[SerializeField]
	WaveControlButton controlButton;
	[SerializeField]
	Transform lightrayContainer;
	WaveSetupConfiguration waveSetupConfigurator;

	Coroutine lerpWavesCo;
	[SerializeField]
	CanvasGroup fadeOutScreen;
	CanvasGroup waveCanvasGroup;
	void Start () {
		waves = GetComponents<VectrosityWave>();
		// Returning early here also skips every subscription, leaving the knob and fades
		// unconnected.
		if (waves.Length < 3) {
			Debug.LogError("couldn't find the vectrocity waves !");
			return;
		}
		waveStartSetups = new WaveSetup[] { 
				waves[0].GetCurrentSetup(),
				waves[1].GetCurrentSetup(),
				waves[2].GetCurrentSetup()};
		waveSetupConfigurator = new WaveSetupConfiguration();
		// The int and float OnButtonChange overloads are chosen by each delegate's parameter type.
		controlButton.onPositionIncrease += OnButtonChange;
		controlButton.onPositionDecrease += OnButtonChange;
		controlButton.onButtonPositionChange += OnButtonChange;
		// Alpha 0 keeps the waves invisible until the manager calls FadeWaves.
		waveCanvasGroup = GameObject.Find("VectorCanvas").AddComponent<CanvasGroup>();
		waveCanvasGroup.alpha = 0;
		WelcomeScreenManager.I.OnFadeWaves += FadeWaves;
		WelcomeScreenManager.I.OnFadeButtonScreen += FadeScreen;
		// The int literal selects the tweening overload, so the waves animate to preset 0 at
		// startup.
		UpdateWaves(0);
	}

	public void FadeWaves(bool enable, float time) {
		waveCanvasGroup.DOFade(enable ? 1 : 0, time);
	}
	public void FadeScreen(bool enable, float time) {
		// With enable true, the overlay fades to transparent; blocksRaycasts takes the same flag
		// unchanged.
		fadeOutScreen.DOFade(enable? 0 : 1, time);
		fadeOutScreen.blocksRaycasts = enable;
	}

	private void OnButtonChange(int position) {
		// For position 2, children 0–2 are activated and faded in, and the rest fade out over 0.25
		// s but stay active.
		for (int a = 0; a < lightrayContainer.childCount; a ++) {
			Transform tr = lightrayContainer.GetChild(a);
			if (a <= position) {
				tr.gameObject.SetActive(true);
				tr.GetComponent<Image>().DOFade(1, 0.25f);
			} else if (a > position) {
				tr.GetComponent<Image>().DOFade(0, 0.25f);
			}
		}
		UpdateWaves(position);
		// The zero-second wait still runs the finish call from a coroutine on a later frame rather
		// than inside the button callback. Blocking first stops any further steps.
		if (position == controlButton.maxPositions - 1) {
			controlButton.BlockButton();
			StartCoroutine(WaitSecondsToCloseScene(0));
		}
		// Each step plays a knob click and replaces the loop tagged "know_waves". Positions of 8
		// or more share the end sound and stop the loop.
		if (position < 1){
			Sound_Manager.I.PlaySound(IntroSounds.fx_turnKnob_01, false);	
			Sound_Manager.I.PlaySound(IntroSounds.loop_waves_level_01, true, "know_waves");
		}
		if (position == 1){
			Sound_Manager.I.PlaySound(IntroSounds.fx_turnKnob_02, false);	
			Sound_Manager.I.PlaySound(IntroSounds.loop_waves_level_02, true, "know_waves");		
		}
		if (position == 2){
			Sound_Manager.I.PlaySound(IntroSounds.fx_turnKnob_03, false);	
			Sound_Manager.I.PlaySound(IntroSounds.loop_waves_level_03, true, "know_waves");		
		}
		if (position == 3){
			Sound_Manager.I.PlaySound(IntroSounds.fx_turnKnob_04, false);	
			Sound_Manager.I.PlaySound(IntroSounds.loop_waves_level_04, true, "know_waves");		
		}
		if (position == 4){
			Sound_Manager.I.PlaySound(IntroSounds.fx_turnKnob_05, false);	
			Sound_Manager.I.PlaySound(IntroSounds.loop_waves_level_05, true, "know_waves");		
		}
		if (position == 5){
			Sound_Manager.I.PlaySound(IntroSounds.fx_turnKnob_06, false);	
			Sound_Manager.I.PlaySound(IntroSounds.loop_waves_level_06, true, "know_waves");		
		}
		if (position == 6){
			Sound_Manager.I.PlaySound(IntroSounds.fx_turnKnob_07, false);	
			Sound_Manager.I.PlaySound(IntroSounds.loop_waves_level_07, true, "know_waves");		
		}
		if (position == 7){
			Sound_Manager.I.PlaySound(IntroSounds.fx_turnKnob_08, false);	
			Sound_Manager.I.PlaySound(IntroSounds.loop_waves_level_08, true, "know_waves");		
		}
		if (position >= 8){
			Sound_Manager.I.PlaySound(IntroSounds.fx_turnKnob_end, false);				
			Sound_Manager.I.StopSound("know_waves");
		}
	}

	IEnumerator WaitSecondsToCloseScene(float seconds) {
		yield return new WaitForSeconds(seconds);
		WelcomeScreenManager.I.OnWelcomeScreenFinished();
	}

	private void OnButtonChange(float alpha) {
		UpdateWaves(alpha);
	}

	private void UpdateWaves(int waveSetupNumber) {
		WaveSetup[] setups = waveSetupConfigurator.GetSetup(waveSetupNumber);

		// Stopping the running lerp keeps a single coroutine writing the waves. The new one starts
		// from the current mid-transition values, so nothing jumps.
		if (lerpWavesCo != null) {
			StopCoroutine(lerpWavesCo);
		}
		lerpWavesCo = StartCoroutine (LerpWaves (setups));
	}

	// between 0 and 1
	void UpdateWaves(float alpha) {
		// Mathf.Lerp clamps alpha, so values outside 0–1 act as 0 or 1. A running LerpWaves
		// coroutine is not stopped here and can overwrite these values.
		for (int a = 0; a < 3; a++) {
			waves[a].SetupWave(
				Mathf.Lerp(waveStartSetups[a].verticalStretchFactor, waveEndSetup.verticalStretchFactor, alpha),
				Mathf.Lerp(waveStartSetups[a].horizontalStretchFactor, waveEndSetup.horizontalStretchFactor, alpha),
				Mathf.Lerp(waveStartSetups[a].horizontalOffset, waveEndSetup.horizontalOffset, alpha),
				Mathf.Lerp(waveStartSetups[a].speed, waveEndSetup.speed, alpha)
			);
		}
	}

	void Update () {		
	}
	IEnumerator LerpWaves(WaveSetup[] endSetup) {
		float time = 0;
		WaveSetup[] init = new WaveSetup[] { 
				waves[0].GetCurrentSetup(),
				waves[1].GetCurrentSetup(),
				waves[2].GetCurrentSetup()};
		while (time < 1f) {
			// Multiplying by 6 makes the transition last about 1/6 s. The clamp in Lerp lands
			// exactly on the target when time overshoots 1 on the last frame.
			time += Time.deltaTime * 6;
			for (int a = 0; a < 3; a++) {
				waves[a].SetupWave(
					Mathf.Lerp(init[a].verticalStretchFactor, endSetup[a].verticalStretchFactor, time),
					Mathf.Lerp(init[a].horizontalStretchFactor, endSetup[a].horizontalStretchFactor, time),
					Mathf.Lerp(init[a].horizontalOffset, endSetup[a].horizontalOffset, time),
					Mathf.Lerp(init[a].speed, endSetup[a].speed, time)
				);
				// Each frame starts from the wave's already reduced time, so it falls toward 0
				// faster than linearly and reaches 0 once time is 1 or more.
				waves[a].setTime(Mathf.Lerp(waves[a].time, 0, time));
			}		
			yield return null;
		}
		// Clearing the handle tells UpdateWaves that no transition is running.
		lerpWavesCo = null;
	}
}
