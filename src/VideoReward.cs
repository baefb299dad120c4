/*
 * A serializable record of a reward value, two integer times and a saved time string, all set
 * through the single constructor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VideoReward {
  public int value;
  public int timeRecive;
  public int timeRemain;
  public string timeSaveOut;
  public VideoReward (int value, int timeRecive, int timeRemain, string timeSaveOut) {
    this.value = value;
    this.timeRecive = timeRecive;
    this.timeRemain = timeRemain;
    this.timeSaveOut = timeSaveOut;
  }
}
