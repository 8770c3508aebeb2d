/*
 * Enumerates the two camera capture modes with explicit int values 0 and 1.
 */
using UnityEngine;

public enum AN_CameraCaptureType : int {
		Thumbnail = 0,
		FullSizePhoto = 1
}
