/*
 * Lists two audio categories; MUSIC is zero, so it is the default value.
 */
using UnityEngine;
using CHState;


public enum SOUNDTYPE { MUSIC, SOUND };
