/*
 * Holds three size values, all kept as strings.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class CustomData_DoveSize {
	public string count;
	public string sizeMeasure;
	public string maxSize;
}
