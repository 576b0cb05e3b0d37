/*
 * Makes a UI element act as a rotary knob with maxPositions stops. Horizontal drags accumulate
 * pointer delta and step one stop each time the scaled total passes 40. Clicks step in a direction
 * that reverses at either end. Every step rotates the transform by 180/(maxPositions-1) degrees
 * and reports the new index through onPositionIncrease or onPositionDecrease. BlockButton turns
 * off all further input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class WaveControlButton : MonoBehaviour, IDragHandler, IPointerClickHandler, IEndDragHandler {
	private float currentDrag;
	[SerializeField]
	private float dragSensitivity = 1f;

	private Transform tr;

	/// <summary>
	/// Empty default lambdas let the callbacks be invoked without a null check; listeners attach
	/// with +=.
	/// </summary>
	public Action<int> onPositionIncrease = (int currentButtonPosition) => {};
	public Action<int> onPositionDecrease = (int currentButtonPosition) => {};
	public Action<float> onButtonPositionChange = (float alpha) => {};
	public Action onButtonClick = () => {};
	[SerializeField]
	public int maxPositions;

	private int currentPosition;
	private int direction = 1;
	private bool buttonIsBlocked;

	void Start() {
		tr = transform;
		tr.localRotation = Quaternion.Euler(0, 0, 0);
	}

	void Update() {
	}

	public void BlockButton() {
		buttonIsBlocked = true;
	}

	public void OnDrag(PointerEventData eventData) {
		if (buttonIsBlocked) {
			return;
		}
		currentDrag += eventData.delta.x;
		// With sensitivity 1, deltas of 25 then 20 reach 45 > 40 and step once; the reset means a
		// long drag steps once per threshold crossing.
		if (currentDrag * dragSensitivity > 40) {
			currentDrag = 0;
			if (currentPosition < maxPositions - 1) {
				currentPosition ++;
				onPositionIncrease(currentPosition);
				tr.Rotate(0, 0, -180.0f / (maxPositions - 1));
			}

		} else if (currentDrag * dragSensitivity < -40) {
			currentDrag = 0;
			if (currentPosition > 0) {
				currentPosition --;
				onPositionDecrease(currentPosition);
				tr.Rotate(0, 0, 180.0f/ (maxPositions - 1));
			}
		}
	}

	public void OnEndDrag(PointerEventData eventData) {
		// Clears leftover movement so the next drag starts counting from zero.
		currentDrag = 0;
	}

	public void OnPointerClick(PointerEventData eventData) {
		if (buttonIsBlocked) {
			return;
		}
		// onButtonClick fires before the check below, so it reports clicks even when leftover drag
		// stops the step.
		onButtonClick();
		if (currentDrag != 0) {
			return;
		}
		if (direction > 0 && currentPosition < maxPositions - 1) {
			currentPosition ++;
			onPositionIncrease(currentPosition);
			tr.Rotate(0, 0, -180.0f / (maxPositions - 1));

		} else if (direction < 0 && currentPosition > 0) {
			currentPosition --;
			onPositionDecrease(currentPosition);
			tr.Rotate(0, 0, 180.0f/ (maxPositions - 1));
		}
		// direction changes only here. With 3 positions, clicks go 0→1→2→1→0→1. If a drag reached
		// the end, the next click does not step and only flips direction.
		if (currentPosition == maxPositions - 1) {
			direction = -1;
		} else if (currentPosition == 0) {
			direction = 1;
		}
	}
}
