/*
 * Holds a fixed palette of 128 colours and hands them out one after another, moving a cursor that
 * is static and so shared by every instance. GetRandomColor walks the palette in order, and on the
 * second to sixth pass it reorders each colour's channels so that repeats look different.
 * GenerateRandC moves the same cursor by its own rule, and RandR, RandG and RandB turn its picks
 * into floats from 0 to 1. Because the cursor is shared, a call to either method shifts what the
 * other returns next. The wire colour is also static, so all instances read and write one value.
 */
using System.Collections.Generic;
using System.Drawing;

public class CustomColors
{
	/// <summary>
	/// Position in the hand-out sequence; static, so it keeps counting across instances and across
	/// both GetRandomColor and GenerateRandC.
	/// </summary>
	private static int listIndex = 0;
	/// <summary>
	/// Counts GenerateRandC calls since it last returned without advancing; it runs from 0 to 4.
	/// </summary>
	private static int RandRGB = 0;
    /// <summary>
    /// Built per instance by the constructor; the modulo reads below assume it is never empty.
    /// </summary>
    public List<Color> colorList  = new List<Color>();
	/// <summary>
	/// Opaque white until set; static, so the property below reads and writes one value shared by
	/// all instances.
	/// </summary>
	static Color activeWireColor = Color.FromArgb(255,255,255,255);

	public Color ActiveWireColor { get { return activeWireColor; } set { activeWireColor = value; } }

    /// <summary>
    /// Fills the palette with 128 entries; their order is the order in which callers receive them.
    /// </summary>
    public CustomColors()
    {
		colorList.Add(Color.FromArgb(243,158,119));
		colorList.Add(Color.FromArgb(246,181,128));
		colorList.Add(Color.FromArgb(229,205,138));
		colorList.Add(Color.FromArgb(255,249,157));
		colorList.Add(Color.FromArgb(199,225,158));
		colorList.Add(Color.FromArgb(168,213,157));
		colorList.Add(Color.FromArgb(137,202,157));
		colorList.Add(Color.FromArgb(140,204,202));
		colorList.Add(Color.FromArgb(141,207,244));
		colorList.Add(Color.FromArgb(148,170,214));
		colorList.Add(Color.FromArgb(149,149,198));
		colorList.Add(Color.FromArgb(174,136,184));
		colorList.Add(Color.FromArgb(199,144,186));
		colorList.Add(Color.FromArgb(244,160,189));
		colorList.Add(Color.FromArgb(244,159,155));
		colorList.Add(Color.FromArgb(234,107,72));
		colorList.Add(Color.FromArgb(240,148,80));
		colorList.Add(Color.FromArgb(245,183,87));
		colorList.Add(Color.FromArgb(253,246,102));
		colorList.Add(Color.FromArgb(169,212,109));
		colorList.Add(Color.FromArgb(120,196,112));
		colorList.Add(Color.FromArgb(47,180,114));
		colorList.Add(Color.FromArgb(60,184,181));
		colorList.Add(Color.FromArgb(63,187,239));
		colorList.Add(Color.FromArgb(95,138,197));
		colorList.Add(Color.FromArgb(102,110,176));
		colorList.Add(Color.FromArgb(106,79,154));
		colorList.Add(Color.FromArgb(142,86,155));
		colorList.Add(Color.FromArgb(175,93,156));
		colorList.Add(Color.FromArgb(237,107,158));
		colorList.Add(Color.FromArgb(236,107,118));
		colorList.Add(Color.FromArgb(223,0,41));
		colorList.Add(Color.FromArgb(231,101,26));
		colorList.Add(Color.FromArgb(238,156,0));
		colorList.Add(Color.FromArgb(249,244,0));
		colorList.Add(Color.FromArgb(125,198,34));
		colorList.Add(Color.FromArgb(0,176,59));
		colorList.Add(Color.FromArgb(0,159,98));
		colorList.Add(Color.FromArgb(0,164,158));
		colorList.Add(Color.FromArgb(0,178,235));
		colorList.Add(Color.FromArgb(0,105,179));
		colorList.Add(Color.FromArgb(61,17,123));
		colorList.Add(Color.FromArgb(102,9,123));
		colorList.Add(Color.FromArgb(146,0,123));
		colorList.Add(Color.FromArgb(226,0,127));
		colorList.Add(Color.FromArgb(255,0,87));
		colorList.Add(Color.FromArgb(150,0,24));
		colorList.Add(Color.FromArgb(155,65,14));
		colorList.Add(Color.FromArgb(160,104,0));
		colorList.Add(Color.FromArgb(168,164,0));
		colorList.Add(Color.FromArgb(82,132,19));
		colorList.Add(Color.FromArgb(0,117,36));
		colorList.Add(Color.FromArgb(0,105,63));
		colorList.Add(Color.FromArgb(0,109,105));
		colorList.Add(Color.FromArgb(0,119,158));
		colorList.Add(Color.FromArgb(0,68,119));
		colorList.Add(Color.FromArgb(30,42,99));
		colorList.Add(Color.FromArgb(38,7,81));
		colorList.Add(Color.FromArgb(66,4,81));
		colorList.Add(Color.FromArgb(97,0,81));
		colorList.Add(Color.FromArgb(152,0,83));
		colorList.Add(Color.FromArgb(151,0,56));
		colorList.Add(Color.FromArgb(108,0,14));
		colorList.Add(Color.FromArgb(112,45,7));
		colorList.Add(Color.FromArgb(86,86,86));
		colorList.Add(Color.FromArgb(227,152,152));
		colorList.Add(Color.FromArgb(228,184,153));
		colorList.Add(Color.FromArgb(228,214,153));
		colorList.Add(Color.FromArgb(214,228,153));
		colorList.Add(Color.FromArgb(184,228,229));
		colorList.Add(Color.FromArgb(153,228,153));
		colorList.Add(Color.FromArgb(153,228,184));
		colorList.Add(Color.FromArgb(153,228,214));
		colorList.Add(Color.FromArgb(154,215,229));
		colorList.Add(Color.FromArgb(154,185,229));
		colorList.Add(Color.FromArgb(154,154,229));
		colorList.Add(Color.FromArgb(184,155,229));
		colorList.Add(Color.FromArgb(213,154,229));
		colorList.Add(Color.FromArgb(229,154,215));
		colorList.Add(Color.FromArgb(228,153,184));
		colorList.Add(Color.FromArgb(229,166,215));
		colorList.Add(Color.FromArgb(224,86,86));
		colorList.Add(Color.FromArgb(224,143,87));
		colorList.Add(Color.FromArgb(224,198,87));
		colorList.Add(Color.FromArgb(255,224,87));
		colorList.Add(Color.FromArgb(143,224,87));
		colorList.Add(Color.FromArgb(87,224,87));
		colorList.Add(Color.FromArgb(87,224,143));
		colorList.Add(Color.FromArgb(87,224,198));
		colorList.Add(Color.FromArgb(88,199,225));
		colorList.Add(Color.FromArgb(88,143,225));
		colorList.Add(Color.FromArgb(88,88,225));
		colorList.Add(Color.FromArgb(140,88,225));
		colorList.Add(Color.FromArgb(196,88,225));
		colorList.Add(Color.FromArgb(225,88,199));
		colorList.Add(Color.FromArgb(225,87,143));
		colorList.Add(Color.FromArgb(214,229,166));
		colorList.Add(Color.FromArgb(176,26,26));
		colorList.Add(Color.FromArgb(177,88,26));
		colorList.Add(Color.FromArgb(177,148,26));
		colorList.Add(Color.FromArgb(148,177,26));
		colorList.Add(Color.FromArgb(88,177,26));
		colorList.Add(Color.FromArgb(26,177,26));
		colorList.Add(Color.FromArgb(26,177,88));
		colorList.Add(Color.FromArgb(26,177,148));
		colorList.Add(Color.FromArgb(28,149,177));
		colorList.Add(Color.FromArgb(28,89,177));
		colorList.Add(Color.FromArgb(28,28,177));
		colorList.Add(Color.FromArgb(85,28,177));
		colorList.Add(Color.FromArgb(145,28,177));
		colorList.Add(Color.FromArgb(177,28,149));
		colorList.Add(Color.FromArgb(177,26,88));
		colorList.Add(Color.FromArgb(166,229,229));
		colorList.Add(Color.FromArgb(143,6,6));
		colorList.Add(Color.FromArgb(143,54,8));
		colorList.Add(Color.FromArgb(134,110,8));
		colorList.Add(Color.FromArgb(113,134,6));
		colorList.Add(Color.FromArgb(61,134,6));
		colorList.Add(Color.FromArgb(6,134,6));
		colorList.Add(Color.FromArgb(6,134,58));
		colorList.Add(Color.FromArgb(6,134,113));
		colorList.Add(Color.FromArgb(8,110,134));
		colorList.Add(Color.FromArgb(8,61,138));
		colorList.Add(Color.FromArgb(8,8,136));
		colorList.Add(Color.FromArgb(57,8,136));
		colorList.Add(Color.FromArgb(108,8,136));
		colorList.Add(Color.FromArgb(138,8,110));
		colorList.Add(Color.FromArgb(141,7,58));
	}

	/// <summary>
	/// Takes entry listIndex % Count, then chooses a channel order from which pass over the list
	/// the cursor is in: pass one is unchanged, passes two to six each use a different permutation,
	/// and from pass seven on the colours repeat unchanged. With 128 entries, listIndex 130 falls
	/// in pass two, so entry 2 (229,205,138) becomes (138,229,205).
	/// </summary>
	public Color GetRandomColor()
	{
		Color retC = colorList[listIndex % colorList.Count];
		if (listIndex >= colorList.Count && listIndex < colorList.Count * 2)
			retC = Color.FromArgb(retC.B, retC.R, retC.G);
		else if (listIndex >= colorList.Count * 2 && listIndex < colorList.Count * 3)
			retC = Color.FromArgb(retC.G, retC.R, retC.B);
		else if (listIndex >= colorList.Count * 3 && listIndex < colorList.Count * 4)
			retC = Color.FromArgb(retC.G, retC.B, retC.R);
		else if (listIndex >= colorList.Count * 4 && listIndex < colorList.Count * 5)
			retC = Color.FromArgb(retC.B, retC.G, retC.R);
		else if (listIndex >= colorList.Count * 5 && listIndex < colorList.Count * 6)
			retC = Color.FromArgb(retC.R, retC.B, retC.G);

		// Advanced after reading, so the first call returns entry 0.
		listIndex++;
		return retC;
	}

	/// <summary>
	/// RandR, RandG and RandB each call GenerateRandC on their own, so the three channels come from
	/// different palette picks; dividing by 255 maps 0..255 onto the 0..1 range that glColor3f
	/// takes.
	/// </summary>
	public float RandR() {
		Color temp = GenerateRandC();
		  return (float)(((float)temp.R) / 255.0);
	}
	public float RandG() {
		Color temp = GenerateRandC();
		return (float)(((float)temp.G) / 255.0);
	}
	public float RandB() {
		Color temp = GenerateRandC();
		  return (float)(((float)temp.B) / 255.0);
	}

	/// <summary>
	/// Four calls in a row move the cursor forward one step before reading; the fifth reads the
	/// current entry again without moving and resets the counter. Starting from listIndex 0 and
	/// RandRGB 0, five calls return entries 1, 2, 3, 4 and 4.
	/// </summary>
	public Color GenerateRandC()
	{
		// Placeholder only; both branches replace it.
		Color retC = new Color();
		if (RandRGB > 3) {
			retC = colorList[listIndex%colorList.Count];
			RandRGB = 0;
		} else {
			listIndex++;
			retC = colorList[listIndex%colorList.Count];
			RandRGB++;
		}
		return retC;
	}
}
