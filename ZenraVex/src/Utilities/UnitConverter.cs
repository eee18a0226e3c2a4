/*
 * Handles five unit families (pressure, temperature, flow, power and revolution). It parses unit
 * text into enums, gives each enum a localized display string, converts values between two units
 * of one family, and reports factor and offset pairs for scaling. convertValue and IsSameType sit
 * on top: both parse the two unit strings with the is* methods and then dispatch by family.
 * Unrecognized or mismatched units leave values unchanged rather than throwing, except that null
 * unit strings fail in ToLower.
 */
using System;

namespace ZenraVex.Utilities
{
	public class UnitConverter
	{
		public enum UnitPressure
		{
			psi,
			bar,
			mbar,
			MPa,
			kPa,
			kg_cm2
		}
		public enum UnitTemp
		{
			C,
			F,
			K
		}
		public enum UnitFlow
		{
			g_per_min,
			l_per_min,
			cm3_per_min
		}
		public enum UnitPower
		{
			KW,
			HP
		}
		public enum UnitRevolution
		{
			RPM,
			U_min,
			_1_min,
			T_min
		}
		/// <summary>
		/// Each unit maps to one string-table key; a value outside the enum, such as a cast
		/// integer, falls through and returns the empty string.
		/// </summary>
		public static string getPressureUnit (UnitConverter.UnitPressure u)
		{
			string result = "";
			switch (u) {
			case UnitConverter.UnitPressure.psi:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_PRESSURE_PSI");
				break;
			case UnitConverter.UnitPressure.bar:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_PRESSURE_BAR");
				break;
			case UnitConverter.UnitPressure.mbar:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_PRESSURE_MBAR");
				break;
			case UnitConverter.UnitPressure.MPa:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_PRESSURE_MPA");
				break;
			case UnitConverter.UnitPressure.kPa:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_PRESSURE_KPA");
				break;
			case UnitConverter.UnitPressure.kg_cm2:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_PRESSURE_KGCM2");
				break;
			}
			return result;
		}
		public static string getTemperatureUnit (UnitConverter.UnitTemp u)
		{
			string result = "";
			switch (u) {
			case UnitConverter.UnitTemp.C:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_TEMP_C");
				break;
			case UnitConverter.UnitTemp.F:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_TEMP_F");
				break;
			case UnitConverter.UnitTemp.K:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_TEMP_K");
				break;
			}
			return result;
		}
		public static string getFlowUnit (UnitConverter.UnitFlow u)
		{
			string result = "";
			switch (u) {
			case UnitConverter.UnitFlow.l_per_min:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_FLOW_LMIN");
				break;
			case UnitConverter.UnitFlow.g_per_min:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_FLOW_GMIN");
				break;
			case UnitConverter.UnitFlow.cm3_per_min:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_FLOW_CM3MIN");
				break;
			}
			return result;
		}
		public static string getRevolutionUnit (UnitConverter.UnitRevolution u)
		{
			string result = "";
			switch (u) {
			case UnitConverter.UnitRevolution.RPM:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_REVOLUTIONS_RPM");
				break;
			case UnitConverter.UnitRevolution.U_min:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_REVOLUTIONS_UMIN");
				break;
			case UnitConverter.UnitRevolution._1_min:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_REVOLUTIONS_1MIN");
				break;
			case UnitConverter.UnitRevolution.T_min:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_REVOLUTIONS_TMIN");
				break;
			}
			return result;
		}
		public static string getPowerUnit (UnitConverter.UnitPower u)
		{
			string result = "";
			switch (u) {
			case UnitConverter.UnitPower.KW:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_POWER_KW");
				break;
			case UnitConverter.UnitPower.HP:
				result = StringLoader.getInstance ().LoadString ("KEY_UNIT_POWER_HP");
				break;
			}
			return result;
		}
		/// <summary>
		/// Converts directly between each pair of pressure units with fixed factors: one bar is
		/// 14.50326 psi, 1000 mbar, 0.1 MPa, 100 kPa and 1.01972 kg/cm². When from and to are the
		/// same unit, no branch matches and the value is returned as is; for example, 2 bar to psi
		/// gives 29.00652.
		/// </summary>
		public static double convertPressure (double value, UnitConverter.UnitPressure from, UnitConverter.UnitPressure to)
		{
			double result;
			switch (from) {
			case UnitConverter.UnitPressure.psi:
				// This is a plain if, not part of the else-if chain below; when it converts to
				// bar, none of the later tests match, so the value is divided only once.
				if (to == UnitConverter.UnitPressure.bar)
					value /= 14.50326;
				if (to == UnitConverter.UnitPressure.mbar)
					value = value / 14.50326 * 1000.0;
				else if (to == UnitConverter.UnitPressure.MPa)
					value /= 145.0326;
				else if (to == UnitConverter.UnitPressure.kPa)
					value /= 0.1450326;
				else if (to == UnitConverter.UnitPressure.kg_cm2)
					value = value / 14.50326 * 1.01972;
				// Example: 14.50326 psi to kPa gives 14.50326 / 0.1450326 = 100, and to kg/cm²
				// gives 1.01972.
				result = value;
				break;
			case UnitConverter.UnitPressure.bar:
				if (to == UnitConverter.UnitPressure.psi)
					value *= 14.50326;
				else if (to == UnitConverter.UnitPressure.mbar)
					value *= 1000.0;
				else if (to == UnitConverter.UnitPressure.MPa)
					value *= 0.1;
				else if (to == UnitConverter.UnitPressure.kPa)
					value *= 100.0;
				else if (to == UnitConverter.UnitPressure.kg_cm2)
					value *= 1.01972;
				result = value;
				break;
			// The mbar factors are the bar factors divided by 1000, so 500 mbar becomes 0.05 MPa.
			case UnitConverter.UnitPressure.mbar:
				if (to == UnitConverter.UnitPressure.psi)
					value *= 0.014503259999999999;
				else if (to == UnitConverter.UnitPressure.bar)
					value *= 0.001;
				else if (to == UnitConverter.UnitPressure.MPa)
					value *= 0.0001;
				else if (to == UnitConverter.UnitPressure.kPa)
					value *= 0.1;
				else if (to == UnitConverter.UnitPressure.kg_cm2)
					value *= 0.00101972;
				result = value;
				break;
			// The MPa factors are the bar factors times 10; 1 MPa gives 145.0326 psi.
			case UnitConverter.UnitPressure.MPa:
				if (to == UnitConverter.UnitPressure.psi)
					value *= 145.0326;
				else if (to == UnitConverter.UnitPressure.bar)
					value *= 10.0;
				else if (to == UnitConverter.UnitPressure.mbar)
					value *= 10000.0;
				else if (to == UnitConverter.UnitPressure.kPa)
					value *= 1000.0;
				else if (to == UnitConverter.UnitPressure.kg_cm2)
					value *= 10.197199999999999;
				result = value;
				break;
			// The kPa factors are the bar factors divided by 100; 250 kPa gives 2.5 bar.
			case UnitConverter.UnitPressure.kPa:
				if (to == UnitConverter.UnitPressure.psi)
					value *= 0.1450326;
				else if (to == UnitConverter.UnitPressure.bar)
					value *= 0.01;
				else if (to == UnitConverter.UnitPressure.mbar)
					value *= 10.0;
				else if (to == UnitConverter.UnitPressure.MPa)
					value /= 1000.0;
				else if (to == UnitConverter.UnitPressure.kg_cm2)
					value *= 0.0101972;
				result = value;
				break;
			// kg/cm² is first divided by 1.01972 to reach bar, and then the bar factor is applied;
			// 1.01972 kg/cm² gives 100 kPa.
			case UnitConverter.UnitPressure.kg_cm2:
				if (to == UnitConverter.UnitPressure.psi)
					value = value * 14.50326 / 1.01972;
				else if (to == UnitConverter.UnitPressure.mbar)
					value = value * 1000.0 / 1.01972;
				else if (to == UnitConverter.UnitPressure.MPa)
					value = value * 0.1 / 1.01972;
				else if (to == UnitConverter.UnitPressure.kPa)
					value = value * 100.0 / 1.01972;
				else if (to == UnitConverter.UnitPressure.bar)
					value /= 1.01972;
				result = value;
				break;
			// Reached only by a value cast outside the enum; the number passes through unchanged.
			default:
				result = value;
				break;
			}
			return result;
		}
		/// <summary>
		/// Temperature needs offsets as well as a scale, so the order of steps matters: Celsius to
		/// Fahrenheit scales first and then adds 32, so 100 °C gives 212 °F. Kelvin to and from
		/// Celsius is a pure shift of 273.15.
		/// </summary>
		public static double convertTemperature (double value, UnitConverter.UnitTemp from, UnitConverter.UnitTemp to)
		{
			double result;
			switch (from) {
			case UnitConverter.UnitTemp.C:
				if (to == UnitConverter.UnitTemp.F)
					value = value * 1.8 + 32.0;
				else if (to == UnitConverter.UnitTemp.K)
					value += 273.15;
				result = value;
				break;
			// 255.37222 is 273.15 minus 32 / 1.8, which lets Fahrenheit and Kelvin convert
			// directly; 212 °F gives 117.7778 + 255.37222 = 373.15 K.
			case UnitConverter.UnitTemp.F:
				if (to == UnitConverter.UnitTemp.C)
					value = (value - 32.0) / 1.8;
				else if (to == UnitConverter.UnitTemp.K)
					value = value / 1.8 + 255.37222;
				result = value;
				break;
			case UnitConverter.UnitTemp.K:
				if (to == UnitConverter.UnitTemp.C)
					value -= 273.15;
				else if (to == UnitConverter.UnitTemp.F)
					value = (value - 255.37222) * 1.8;
				result = value;
				break;
			default:
				result = value;
				break;
			}
			return result;
		}
		/// <summary>
		/// Flow converts with 1000 cm³ per litre and 3.7855 litres per g_per_min unit; 1 g_per_min
		/// becomes 3785.5 cm³/min, and 7.571 l/min becomes 2 g_per_min.
		/// </summary>
		public static double convertFlow (double value, UnitConverter.UnitFlow from, UnitConverter.UnitFlow to)
		{
			double result;
			switch (from) {
			case UnitConverter.UnitFlow.l_per_min:
				if (to == UnitConverter.UnitFlow.g_per_min)
					value /= 3.7855;
				else if (to == UnitConverter.UnitFlow.cm3_per_min)
					value *= 1000.0;
				result = value;
				break;
			case UnitConverter.UnitFlow.g_per_min:
				if (to == UnitConverter.UnitFlow.l_per_min)
					value *= 3.7855;
				else if (to == UnitConverter.UnitFlow.cm3_per_min)
					value *= 3785.5;
				result = value;
				break;
			case UnitConverter.UnitFlow.cm3_per_min:
				if (to == UnitConverter.UnitFlow.l_per_min)
					value /= 1000.0;
				else if (to == UnitConverter.UnitFlow.g_per_min)
					value = value / 1000.0 / 3.7855;
				result = value;
				break;
			default:
				result = value;
				break;
			}
			return result;
		}
		/// <summary>
		/// Only the two cross directions change the value; a unit converted to itself, or any cast
		/// value, passes through. 1 kW gives 1.341022 HP.
		/// </summary>
		public static double convertPower (double value, UnitConverter.UnitPower from, UnitConverter.UnitPower to)
		{
			if (from == UnitConverter.UnitPower.HP && to == UnitConverter.UnitPower.KW) {
				value /= 1.341022;
			} else {
				if (from == UnitConverter.UnitPower.KW && to == UnitConverter.UnitPower.HP)
					value *= 1.341022;
			}
			return value;
		}
		/// <summary>
		/// The parsers lowercase the text and match exact spellings, so surrounding spaces or other
		/// spellings fail. On success they set u and return true; on failure u keeps the caller's
		/// value, which ref requires callers to assign before the call.
		/// </summary>
		public static bool isPressure (string unit, ref UnitConverter.UnitPressure u)
		{
			unit = unit.ToLower ();
			bool result = true;
			switch (unit) {
			case "psi":
				u = UnitConverter.UnitPressure.psi;
				break;
			case "bar":
				u = UnitConverter.UnitPressure.bar;
				break;
			case "mbar":
				u = UnitConverter.UnitPressure.mbar;
				break;
			case "mpa":
				u = UnitConverter.UnitPressure.MPa;
				break;
			case "kpa":
				u = UnitConverter.UnitPressure.kPa;
				break;
			// Only the superscript-two spelling is accepted; kg/cm2 with a plain digit does not
			// match.
			case "kg/cm²":
				u = UnitConverter.UnitPressure.kg_cm2;
				break;
			default:
				result = false;
				break;
			}
			return result;
		}
		public static bool isTemperature (string unit, ref UnitConverter.UnitTemp u)
		{
			unit = unit.ToLower ();
			bool result = true;
			switch (unit) {
			// Both bare letters and degree-sign forms are accepted; a bare "k" is Kelvin here,
			// while "kpa" is matched by isPressure.
			case "c":
			case "°c":
				u = UnitConverter.UnitTemp.C;
				break;
			case "°f":
			case "f":
				u = UnitConverter.UnitTemp.F;
				break;
			// Truncated spellings of kelvin are accepted as the same unit.
			case "kelvin":
			case "kelvi":
			case "kelv":
			case "k":
				u = UnitConverter.UnitTemp.K;
				break;
			default:
				result = false;
				break;
			}
			return result;
		}
		public static bool isFlow (string unit, ref UnitConverter.UnitFlow u)
		{
			unit = unit.ToLower ();
			bool result = true;
			switch (unit) {
			case "l/min":
				u = UnitConverter.UnitFlow.l_per_min;
				break;
			case "gpm":
			case "g/min":
				u = UnitConverter.UnitFlow.g_per_min;
				break;
			// cm³ needs the superscript-three character; ccmin is the plain alternative.
			case "cm³/min":
			case "ccmin":
				u = UnitConverter.UnitFlow.cm3_per_min;
				break;
			default:
				result = false;
				break;
			}
			return result;
		}
		public static bool isRevolution (string unit, ref UnitConverter.UnitRevolution u)
		{
			unit = unit.ToLower ();
			bool result = true;
			switch (unit) {
			case "rpm":
				u = UnitConverter.UnitRevolution.RPM;
				break;
			case "u/min":
				u = UnitConverter.UnitRevolution.U_min;
				break;
			case "1/min":
				u = UnitConverter.UnitRevolution._1_min;
				break;
			case "t/min":
				u = UnitConverter.UnitRevolution.T_min;
				break;
			default:
				result = false;
				break;
			}
			return result;
		}
		public static bool isPower (string unit, ref UnitConverter.UnitPower u)
		{
			unit = unit.ToLower ();
			bool result = true;
			switch (unit) {
			case "kw":
				u = UnitConverter.UnitPower.KW;
				break;
			// ps is accepted as the same unit as hp.
			case "hp":
			case "ps":
				u = UnitConverter.UnitPower.HP;
				break;
			default:
				result = false;
				break;
			}
			return result;
		}
		/// <summary>
		/// Applied as value × factor + offset, each pair maps its unit onto the unit its family's
		/// converter treats as the reference: l/min for flow, Celsius for temperature and bar for
		/// pressure. Units without a case keep factor 1 and offset 0.
		/// </summary>
		public static void GetFlowScaling (UnitConverter.UnitFlow unit, out float factor, out float offset)
		{
			factor = 1f;
			offset = 0f;
			switch (unit) {
			case UnitConverter.UnitFlow.g_per_min:
				// This uses the same ratio as convertFlow's 3.7855 litres per gallon.
				factor = 3.7855f;
				break;
			case UnitConverter.UnitFlow.cm3_per_min:
				factor = 0.001f;
				break;
			}
		}
		public static void GetTempScaling (UnitConverter.UnitTemp unit, out float factor, out float offset)
		{
			factor = 1f;
			offset = 0f;
			switch (unit) {
			case UnitConverter.UnitTemp.F:
				// 212 × 0.5555556 − 17.777779 = 100, the same result as convertTemperature gives
				// for F to C.
				factor = 0.5555556f;
				offset = -17.777779f;
				break;
			case UnitConverter.UnitTemp.K:
				// Kelvin keeps factor 1 and only shifts: 373.15 − 273.15 = 100.
				offset = -273.15f;
				break;
			}
		}
		public static void GetPressureScaling (UnitConverter.UnitPressure unit, out float factor, out float offset)
		{
			factor = 1f;
			offset = 0f;
			switch (unit) {
			case UnitConverter.UnitPressure.psi:
				// 0.06895001 is 1 / 14.50326 and 0.98066133 is 1 / 1.01972, the inverses of
				// convertPressure's bar factors; 100 psi scales to about 6.895 bar.
				factor = 0.06895001f;
				break;
			case UnitConverter.UnitPressure.mbar:
				factor = 0.001f;
				break;
			case UnitConverter.UnitPressure.MPa:
				factor = 10f;
				break;
			case UnitConverter.UnitPressure.kPa:
				factor = 0.01f;
				break;
			case UnitConverter.UnitPressure.kg_cm2:
				factor = 0.98066133f;
				break;
			}
		}
		/// <summary>
		/// Both power units carry an extra thousandth: KW uses 0.001 and HP uses 0.001 / 1.341022.
		/// The HP-to-KW ratio therefore agrees with convertPower, while the result is a thousandth
		/// of the kW figure.
		/// </summary>
		public static void GetPowerScaling (UnitConverter.UnitPower unit, out float factor, out float offset)
		{
			factor = 1f;
			offset = 0f;
			switch (unit) {
			case UnitConverter.UnitPower.HP:
				factor = 0.0007456999f;
				break;
			case UnitConverter.UnitPower.KW:
				factor = 0.001f;
				break;
			}
		}
		/// <summary>
		/// All revolution units scale the same way; convertValue also has no revolution branch, so
		/// rpm, u/min, 1/min and t/min values pass through unchanged.
		/// </summary>
		public static void GetRevolutionScaling (UnitConverter.UnitRevolution unit, out float factor, out float offset)
		{
			factor = 1f;
			offset = 0f;
		}
		/// <summary>
		/// Tries pressure, temperature, flow and power in that order, and converts only when both
		/// strings parse within the same family. A mixed pair such as bar and °c, or unrecognized
		/// text, returns the value unchanged. The lowercasing here is repeated inside each parser
		/// and throws on null.
		/// </summary>
		public static double convertValue (double value, string from, string to)
		{
			from = from.ToLower ();
			to = to.ToLower ();
			double result = value;
			UnitConverter.UnitPressure fromPressure = UnitConverter.UnitPressure.bar;
			UnitConverter.UnitPressure toPressure = UnitConverter.UnitPressure.bar;
			UnitConverter.UnitTemp fromTemp = UnitConverter.UnitTemp.C;
			UnitConverter.UnitTemp toTemp = UnitConverter.UnitTemp.C;
			UnitConverter.UnitFlow fromFlow = UnitConverter.UnitFlow.l_per_min;
			UnitConverter.UnitFlow toFlow = UnitConverter.UnitFlow.l_per_min;
			UnitConverter.UnitPower fromPower = UnitConverter.UnitPower.KW;
			UnitConverter.UnitPower toPower = UnitConverter.UnitPower.KW;
			if (UnitConverter.isPressure (from, ref fromPressure) && UnitConverter.isPressure (to, ref toPressure)) {
				result = UnitConverter.convertPressure (value, fromPressure, toPressure);
			} else {
				if (UnitConverter.isTemperature (from, ref fromTemp) && UnitConverter.isTemperature (to, ref toTemp)) {
					result = UnitConverter.convertTemperature (value, fromTemp, toTemp);
				} else {
					if (UnitConverter.isFlow (from, ref fromFlow) && UnitConverter.isFlow (to, ref toFlow)) {
						result = UnitConverter.convertFlow (value, fromFlow, toFlow);
					} else {
						if (UnitConverter.isPower (from, ref fromPower) && UnitConverter.isPower (to, ref toPower)) {
							result = UnitConverter.convertPower (value, fromPower, toPower);
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Returns true for identical strings even when they name no known unit, using a
		/// case-sensitive comparison; otherwise both strings must parse in the same family,
		/// case-insensitively. Unlike convertValue, this method counts revolution units as a
		/// family.
		/// </summary>
		public static bool IsSameType (string u1, string u2)
		{
			UnitConverter.UnitPressure pressureUnit = UnitConverter.UnitPressure.bar;
			UnitConverter.UnitTemp tempUnit = UnitConverter.UnitTemp.C;
			UnitConverter.UnitFlow flowUnit = UnitConverter.UnitFlow.l_per_min;
			UnitConverter.UnitPower powerUnit = UnitConverter.UnitPower.KW;
			UnitConverter.UnitRevolution revolutionUnit = UnitConverter.UnitRevolution._1_min;
			bool result;
			if (u1 == u2) {
				result = true;
			} else {
				// One variable per family serves both parses, since only the boolean results
				// matter.
				if (UnitConverter.isPressure (u1, ref pressureUnit) && UnitConverter.isPressure (u2, ref pressureUnit) || UnitConverter.isTemperature (u1, ref tempUnit) && UnitConverter.isTemperature (u2, ref tempUnit) || UnitConverter.isFlow (u1, ref flowUnit) && UnitConverter.isFlow (u2, ref flowUnit) || UnitConverter.isPower (u1, ref powerUnit) && UnitConverter.isPower (u2, ref powerUnit) || UnitConverter.isRevolution (u1, ref revolutionUnit) && UnitConverter.isRevolution (u2, ref revolutionUnit))
					result = true;
				else
					result = false;
			}
			return result;
		}
	}
}
