/*
 * Holds the watermark text set at login for later scenes to read.
 */
using UnityEngine;

public class csUtilsSettings {

	public static string m_Watermark = string.Empty;



}
