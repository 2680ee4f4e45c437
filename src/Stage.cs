/*
 * Serializable data holder grouping one stage's scene objects (backgrounds, fade-out variants,
 * level balls, effects, unlock button) with its stage number, level range and ball count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Stage {
	public Transform stageTransform;
	public GameObject background;
    public GameObject backgroundExtend;

    public GameObject bgFadeOut;
    public GameObject bgFadeOutExtend;

    public int currentStageNumber;
	public int currentStartLevel;
	public int currentMaxLevel;
	public int levelBallCount;
	
	public List<GameObject> levelBalls;
	public List<Transform> stageEffects;

    public GameObject levelUnlockButton;
    public Transform levelParent;
}
