/*
 * Subclass of Debug_ContentManager that holds a scroller controller reference and separate lists
 * for error and info entries.
 */
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using UnityEngine;

public class ES_Debug_ContentManager : Debug_ContentManager{
	public ES_ScrollerController	controller;
	List<ES_DebugVO>	errorMessages = new List<ES_DebugVO>();
	List<ES_DebugVO>	infoMessages = new List<ES_DebugVO>();
}
