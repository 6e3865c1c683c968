/*
 * Builds a two-column project summary in the UI by instantiating row prefabs, with labels under
 * Left and values under Right. Setup first clears the old rows and then writes the project name
 * and date. After that it writes either the terrazza details (size, frame, options, shading,
 * glazing elements) or the awning details. Each row added to one column is paired with a row in
 * the other, and EmptyLine adds spacers to both, so the columns stay aligned. Text comes from
 * three sources: literal strings, the four-language arrays indexed by
 * LanguageController.Instance.actualLng, or keys registered with LanguageController through
 * LanguageEntry. Setup also returns a five-slot array holding the product, colour, date, project
 * name and customer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExportInfo : MonoBehaviour
{
	public AwningsController AwningsControllerScript;
	public Intro IntroScript;
	public RectTransform TextPrefab;
	public RectTransform EmptyLinePrefab;
	public RectTransform Left, Right;
	public Text Version;
	public Font Regular, Bold;

	/// <summary>
	/// Slot indexes into the array that Setup returns.
	/// </summary>
	const int PRODUCT_TYPE = 0;
	const int PRODUCT_COLOR = 1;
	const int DATE = 2;
	const int PROJECT = 3;
	const int CUSTOMER = 4;

	/// <summary>
	/// Positions of the entries in terrazza.ube.underSystems, which are also indexes into ubeString
	/// in Setup.
	/// </summary>
	const int LEFT = 0;
	const int RIGHT = 1;
	const int FRONT = 2;
	const int MID = 3;
	const int FRONT_RIGHT = 4;

	/// <summary>
	/// These are language keys for LanguageEntry, not display text.
	/// </summary>
	const string HEIGHT = "height";
	const string HEIGHT_FRONT = "heightFront";
	const string FRAME_COLOR = "color";
	const string PILLARS = "basic02";
	const string HEATING_TYPE = "heatingSystem";
	const string SHADOWING_TYPE = "shadowing";
	const string VOLANT_TYPE = "VolantPlus";
	const string WGM_DEPTH = "wgmDepth";
	/// <summary>
	/// Set as the LanguageEntry inlineString when a row is created with inline set to true.
	/// </summary>
	const string INLINE_SPACE = "        #";

	//Lng


	public readonly string[] widthDepth = new string[] { "Width × depth", "Breite × Tiefe", "Largeur × profondeur", "Breedte × diepte" };
	/// <summary>
	/// Each array holds four translations indexed by actualLng, so that index must be in the range
	/// 0–3.
	/// </summary>
	public readonly string[] widthExtend = new string[] { "Width × projection", "Breite × Ausfall", "Largeur × avancée", "Breedte × uitval" };
	public readonly string[] quad = new string[] { "115 (square)", "115 (eckig)", "115 (carré)", "115 (hoekig)" };
	public readonly string[] round = new string[] { "90 (round)", "90 (rund)", "90 (rond)", "90 (rond)" };
	public readonly string[] gutterHeader = new string[] { "Eave type", "Dachrinnen-Typ", "Chéneau", "Dakgoot type" };
	public readonly string[] gutterType = new string[] { "Eave 160", "Dachrinne 160", "Chéneau 160", "Dakgoot 160" };
	public readonly string[] options = new string[] { "Options", "Optionen", "Options", "Opties" };
	public readonly string[] lightHeader = new string[] { "Light", "Licht", "Lumière", "Licht" };
	public readonly string[] ledBar = new string[] { "LED light bar warm white ", "LED Lichtleisten Warmweiß", "Barre lumineuse LED blanc chaud", "LED lichtlijst warm wit" };
	public readonly string[] ledLight = new string[] { "LED lighting warm white", "LED Beleuchtung Warmweiß", "Éclairage LED", "LED verlichting warm wit" };
	public readonly string[] dessin = new string[] { "Pattern", "Dessin", "Motif", "Dessin" };
	public readonly string[] decoStrips = new string[] { "Decorative strips", "Dekorleisten", "Baguettes décorative", "Sierlijst" };
	public readonly string[] roofgirderLight = new string[] { "Roofgirder light", "Licht Dachträger", "Lumière de support de toit", "Dakdrager licht" };
	public readonly string[] rgbColorStrips = new string[] { "RGB colour ribbons", "RGB Farbbänder", "Rubans RGB", "RGB-kleurenlinten" };
	public readonly string[] pillarLights = new string[] { "Light posts", "Licht Pfosten", "Lumière montant", "Licht post" };
	public readonly string[] roofWindowHeader = new string[] { "Roof-light", "Dachfenster", "Fenêtre de toit", "Dakramen" };
	public readonly string[] roofWindows = new string[] { "Permanent roof vents", "Dachlüfter permanent", "Aérateur de toiture permanent", "Dakventilator permanent" };
	public readonly string[] ubeHeader = new string[] { "Glazing elements", "Unterbauelemente", "Châssis en verre", "Onderbouwelementen" };
	public readonly string[] volantForm = new string[] { "Volant shape", "Volant-Form", "orme de la volant", "Vorm van volant" };
	//Lng

	public string[] Setup(string projectDate)
	{
        // All localized lookups below use this index.
        int lng = LanguageController.Instance.actualLng;
		//Remove Old:
		for (int i = Left.childCount - 1; i >= 0; i--)
		{
			// Children are removed from the end so that indexes don't shift. DestroyImmediate
			// removes them at once, so old and new rows never coexist.
			DestroyImmediate(Left.GetChild(i).gameObject);
		}
		for (int i = Right.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(Right.GetChild(i).gameObject);
		}

		Version.text = "fenvero 3D Designer " + Application.version;
		string projectName = "";
		// An empty name or the autosave name falls back to a fixed title.
		if (!string.IsNullOrEmpty(ProjectController.Instance.actualProject.name) && ProjectController.Instance.actualProject.name != ProjectController.Instance.autosaveFileName)
		{
			projectName = ProjectController.Instance.actualProject.name;
		}
		else
		{
			projectName = "fenvero 3D Designer";
		}


		// The array has CUSTOMER + 1 = 5 slots, and the product type and colour are filled in by
		// the branches below.
		string[] infos = new string[CUSTOMER + 1];
		infos[DATE] = projectDate;
		infos[PROJECT] = projectName;
		infos[CUSTOMER] = IntroScript.GetCustomerName();
		InstantiateText(projectName, "", Left, true);
		InstantiateText(projectDate, "", Right);
		EmptyLine();
		EmptyLine();

		if (ProjectController.Instance.isTerrazza)
		{
			Terrazza terrazza = ProjectController.Instance.actualProject.terrazza;
			string productName = "";
			// The category chooses the product name. Case 3 uses the terrazza's own key, and any
			// other value leaves the name empty.
			switch (terrazza.cat)
			{
				case 0: productName = "Terrazza Originale";
					break;
				case 1: productName = "Terrazza Sempra";
					break;
				case 2: productName = "Terrazza Pure";
					break;
				case 3: productName = terrazza.key;
					break;
				case 4: productName = "Artares";
					break;
			}
			// Model index 1 adds a suffix to whichever name was chosen.
			if (terrazza.model.index == 1)
			{
				productName = productName + " Plus";
			}
			infos[PRODUCT_TYPE] = productName;
			InstantiateText(productName, null, Left, true);
			InstantiateText(null, null, Right);
			EmptyLine();
			// Width is summed and depth takes the maximum, as in ExportDIN.GenerateViews, but the
			// values stay in millimetres for display.
			int width = 0;
			for (int i = 0; i < terrazza.widths.Length; i++)
			{
				width = width + terrazza.widths[i].vector.z;
			}
			int depth = 0;
			for (int i = 0; i < terrazza.depths.Length; i++)
			{
				depth = Mathf.Max(depth, terrazza.depths[i].vector.z);
			}
			InstantiateText(widthDepth[lng]/*"Width × depth"*/, null, Left);
			InstantiateText(width.ToString() + " mm" + " × " + depth.ToString() + " mm", null, Right);
			EmptyLine();
			InstantiateText(null, HEIGHT, Left);
			InstantiateText(terrazza.height.vector.z.ToString() + " mm", null, Right);
			EmptyLine();
			InstantiateText(null, HEIGHT_FRONT, Left);
			InstantiateText(terrazza.heightFront.vector.z.ToString() + " mm", null, Right);
			EmptyLine();
			infos[PRODUCT_COLOR] = terrazza.color.name;
			InstantiateText(null, FRAME_COLOR, Left);
			InstantiateText(null, terrazza.color.name, Right);
			// Only category 0 shows the pillar type and eave rows.
			if (terrazza.cat == 0)
			{
				EmptyLine();
				InstantiateText(null, PILLARS, Left);
				string pillarType = "";
				if (terrazza.terrazzaPillars.typeIndex == 0)
				{
					pillarType = quad[lng];
				}
				else
				{
					pillarType = round[lng];
				}
				InstantiateText(pillarType/*"115 (square)" / "90 (round)"*/, null, Right);
				EmptyLine();
				InstantiateText(gutterHeader[lng]/*"Eave type"*/, null, Left);
				InstantiateText(gutterType[lng]/*"Eave 160"*/, null, Right);
			}
            EmptyLine();
            EmptyLine();
			InstantiateText(options[lng]/*"Options"*/, null, Left, true);
			InstantiateText(null, null, Right);
			// Categories 0 and 1 show a single fixed light row if the LED design or any LED system
			// is selected, however many are selected.
			if (terrazza.cat < 2)
			{
				bool has = false;
				if (terrazza.addOns.ledDesign.selected)
				{
					has = true;
				}
				for (int i = 0; i < terrazza.addOns.ledSystems.Length; i++)
				{
					if (terrazza.addOns.ledSystems[i].selected)
					{
						has = true;
					}
				}
				if (has)
				{
					EmptyLine();
					InstantiateText(lightHeader[lng]/*"Light"*/, null, Left);
					InstantiateText(ledBar[lng], null, Right);
				}
			}
			// Category 2 lists the LED stripe and decor rows directly, without spacer lines before
			// them.
			if (terrazza.cat == 2)
			{
				if (terrazza.addOns.ledStripe.roofSelected)
				{
					InstantiateText(roofgirderLight[lng]/*"Roofgirder light"*/, null, Left);
					InstantiateText(rgbColorStrips[lng]/*"RGB colour ribbons"*/, null, Right);
				}
				if (terrazza.addOns.ledStripe.type > 0)
				{
					InstantiateText(pillarLights[lng]/*"Light posts"*/, null, Left);
					// ledStripe.type indexes possibleTypes, and the result is used as a language
					// key. Type 0 shows nothing.
					InstantiateText(null, terrazza.addOns.ledStripe.possibleTypes[terrazza.addOns.ledStripe.type], Right);
				}
				if (terrazza.addOns.decor.decorRoof.selected || terrazza.addOns.decor.decorSide.selected || terrazza.addOns.decor.decorPillar.selected)
				{
					InstantiateText(decoStrips[lng]/*"Decorative strips"*/, null, Left);
					InstantiateText(null, terrazza.addOns.decor.possibleDecors[terrazza.addOns.decor.mat], Right);
				}
			}
			else if (terrazza.cat < 2 && terrazza.addOns.roofVents != null)
			{
				// Shows one fixed roof vent row if any vent in any group is selected.
				bool has = false;
				for (int i = 0; i < terrazza.addOns.roofVents.Length; i++)
				{
					for (int j = 0; j < terrazza.addOns.roofVents[i].vents.Length; j++)
					{
						if (terrazza.addOns.roofVents[i].vents[j].selected)
						{
							has = true;
						}
					}
				}
				if (has)
				{
					EmptyLine();
					InstantiateText(roofWindowHeader[lng]/*"Roof-light"*/, null, Left);
					InstantiateText(roofWindows[lng]/*"Permanent roof vents"*/, null, Right);
				}
			}
			// Heating type 0 means none, and other values index the localized temperature type
			// table.
			if (terrazza.addOns.heating.type > 0)
			{
				EmptyLine();
				InstantiateText(null, HEATING_TYPE, Left);
				InstantiateText(TerrazzaController.Instance.tempuraTypes[lng][terrazza.addOns.heating.type], null, Right);
			}
			// Sub, top and vertical shading are checked separately. Each group that has a selected
			// element adds its own shading row and pattern row.
			if (terrazza.shadowing != null)
			{
				if (terrazza.shadowing.subs != null)
				{
					bool has = false;
					bool led = false;
					for (int i = 0; i < terrazza.shadowing.subs.Length; i++)
					{
						if (terrazza.shadowing.subs[i].selected)
						{
							has = true;
							if (terrazza.shadowing.subs[i].led.selected)
							{
								led = true;
							}
						}
					}
					// The pattern comes from the shared subFabric and not from the selected
					// element.
					if (has)
					{
						EmptyLine();
						InstantiateText(null, SHADOWING_TYPE, Left);
						InstantiateText("Sottezza II", null, Right);
						if (led)
						{
							InstantiateText(lightHeader[lng]/*"Light"*/, null, Left);
							InstantiateText(ledLight[lng]/*"LED lighting warm white"*/, null, Right);
						}
						InstantiateText(dessin[lng]/*"Pattern"*/, null, Left);
						InstantiateText(terrazza.shadowing.subFabric.fabric, null, Right);
					}
				}
				if (terrazza.shadowing.tops != null)
				{
					bool has = false;
					for (int i = 0; i < terrazza.shadowing.tops.Length; i++)
					{
						if (terrazza.shadowing.tops[i].selected)
						{
							has = true;
						}
					}
					if (has)
					{
						EmptyLine();
						InstantiateText(null, SHADOWING_TYPE, Left);
						InstantiateText("WGM Top", null, Right);
						InstantiateText(dessin[lng]/*"Pattern"*/, null, Left);
						InstantiateText(terrazza.shadowing.topFabric.fabric, null, Right);
					}
				}
				if (terrazza.shadowing.verticals != null)
				{
					bool has = false;
					bool plus = false;
					int type = 0;
					int form = 0;
					// If several verticals are selected, the type and form of the last one win.
					// The plus flag is set if any selected vertical has plus selected.
					for (int i = 0; i < terrazza.shadowing.verticals.Length; i++)
					{
						if (terrazza.shadowing.verticals[i].selected)
						{
							has = true;
							if (terrazza.shadowing.verticals[i].plus.selected)
							{
								plus = true;
							}
							type = terrazza.shadowing.verticals[i].type;
							form = terrazza.shadowing.verticals[i].form;
						}
					}
					if (has)
					{
						EmptyLine();
						// The text is built from the fixed prefix and the type option, then the
						// form in parentheses, with an extra suffix added inside the parentheses
						// when plus is set.
						string vertitexText = "VertiTex II ";
						vertitexText = vertitexText + TerrazzaController.Instance.vertitexTypeOptions[lng][type];
						vertitexText = vertitexText + " (" + TerrazzaController.Instance.vertitexFormOptions[lng][form];
						if (plus)
						{
							vertitexText = vertitexText + ", VertiPlus";
						}
						vertitexText = vertitexText + ")";
						InstantiateText(null, SHADOWING_TYPE, Left);
						InstantiateText(vertitexText, null, Right);
						InstantiateText(dessin[lng]/*"Pattern"*/, null, Left);
						InstantiateText(terrazza.shadowing.verticalFabric.fabric, null, Right);
					}
				}
			}
			// Category 3 has no glazing element section.
			if (terrazza.cat != 3 && terrazza.ube != null)
			{
				// The first pass records whether each side has anything. The second pass prints
				// the header only if some side does, and then prints each side.
				bool[] hasUbe = new bool[terrazza.ube.underSystems.Length];
				for (int i = 0; i < terrazza.ube.underSystems.Length; i++)
				{
					switch (i)
					{
						case LEFT:
						case RIGHT:
						case MID:
							// Left, right and mid count when either the classic or the lower type
							// is non-zero.
							hasUbe[i] = terrazza.ube.underSystems[i].classicType > 0 || terrazza.ube.underSystems[i].lowerType > 0;
							break;
						case FRONT:
						case FRONT_RIGHT:
							// Front sides count when any frontTypes entry is non-zero.
							for (int k = 0; k < terrazza.ube.underSystems[i].frontTypes.Length; k++)
							{
								if (terrazza.ube.underSystems[i].frontTypes[k] > 0)
								{
									hasUbe[i] = true;
								}
							}
							break;
					}
				}
				bool anyUbe = false;
				for (int i = 0; i < hasUbe.Length; i++)
				{
					if (hasUbe[i])
					{
						anyUbe = true;
					}
				}
				if (anyUbe)
				{
					EmptyLine();
					EmptyLine();
					InstantiateText(ubeHeader[lng], null, Left, true);
					InstantiateText(null, null, Right);
					EmptyLine();
					string[] ubeString = new string[] { "left", "right", "front", "mid", "frontRight" };
					// Records whether a value is already sitting on this side's label row. Later
					// values then need a blank Left row so they line up beneath it.
					bool showUbeString = false;
					for (int i = 0; i < terrazza.ube.underSystems.Length; i++)
					{
						switch (i)
						{
							case LEFT:
							case RIGHT:
							case MID:
								showUbeString = false;
								if (hasUbe[i])
								{
									InstantiateText(null, ubeString[i], Left);
								}
								if (terrazza.ube.underSystems[i].classicType > 0)
								{
									showUbeString = true;
									InstantiateText(null, UbeController.Instance.classicTypes[lng][terrazza.ube.underSystems[i].classicType], Right);
								}
								if (terrazza.ube.underSystems[i].lowerType > 0)
								{
									if (showUbeString)
									{
										// The blank Left row puts the lower type on its own line
										// under the classic type.
										InstantiateText(null, null, Left);
									}
									InstantiateText(UbeController.Instance.lowerTypes[lng][terrazza.ube.underSystems[i].lowerType], null, Right);
								}
								break;
							case FRONT:
							case FRONT_RIGHT:
								showUbeString = false;
								if (hasUbe[i])
								{
									InstantiateText(null, ubeString[i], Left);
								}
								for (int k = 0; k < terrazza.ube.underSystems[i].frontTypes.Length; k++)
								{
									if (terrazza.ube.underSystems[i].frontTypes[k] > 0)
									{
										if (showUbeString)
										{
											InstantiateText(null, null, Left);
										}
										showUbeString = true;
										// Each non-zero front type gets its own line, for example
										// a side with types [2, 0, 3] prints two value lines.
										InstantiateText(UbeController.Instance.frontTypes[lng][terrazza.ube.underSystems[i].frontTypes[k]], null, Right);
									}
								}
								break;
						}
					}
				}
			}
		}
		else
		{
			// The awning summary shows width × projection, frame colour and fabric, then the
			// options.
			Awning awning = ProjectController.Instance.actualProject.awning;
			infos[PRODUCT_TYPE] = awning.name;
			InstantiateText(awning.name, null, Left, true);
			InstantiateText("", "", Right);
			EmptyLine();
			InstantiateText(widthExtend[lng]/*"Width × projection"*/, null, Left);
			InstantiateText(awning.width.z.ToString() + " mm" + " × " + awning.ext.z.ToString() + " mm", null, Right);
			EmptyLine();
			InstantiateText(null, FRAME_COLOR, Left);
			InstantiateText(null, awning.color.name, Right);
			infos[PRODUCT_COLOR] = awning.color.name;
			EmptyLine();
			InstantiateText(dessin[lng]/*"Pattern"*/, null, Left);
			InstantiateText(awning.fabric, null, Right);
			// Volant type 5 is listed under the options as its own section instead of as a shape
			// row.
			if (awning.volant.available && awning.volant.type != 5)
			{
				EmptyLine();
				InstantiateText(volantForm[lng]/*"Volant shape"*/, null, Left);
				InstantiateText(null, VolantController.Instance.volantKeys[awning.volant.type], Right);
			}
			EmptyLine();
			EmptyLine();
			InstantiateText(options[lng]/*"Options"*/, null, Left, true);
			InstantiateText(null, null, Right);
			if (awning.led.selected)
			{
				EmptyLine();
				InstantiateText(lightHeader[lng]/*"Light"*/, null, Left);
				InstantiateText(ledLight[lng]/*"LED lighting warm white"*/, null, Right);
			}
			if (awning.volant.available && awning.volant.type == 5)
			{
				EmptyLine();
				InstantiateText(null, VOLANT_TYPE, Left);
				InstantiateText(null,null , Right);

				InstantiateText(null, WGM_DEPTH, Left);
				// volant.ext is an index into possibleExt, and the value found there is shown in
				// millimetres.
				InstantiateText(awning.volant.possibleExt[awning.volant.ext].ToString() + " mm", null, Right);

				InstantiateText(dessin[lng]/*"Pattern"*/, null, Left);
				InstantiateText(awning.volant.fabric, null, Right);
			}
			if (awning.heating.type > 0)
			{
				EmptyLine();
				InstantiateText(null, HEATING_TYPE, Left);
				InstantiateText(AwningsControllerScript.tempuraTypes[lng][awning.heating.type], null, Right);
			}
		}
		return infos;
	}

	/// <summary>
	/// Adds a spacer of the same height to both columns, which keeps the rows in both columns at
	/// the same positions.
	/// </summary>
	void EmptyLine(float height = 28)
	{
		RectTransform textL = Instantiate(EmptyLinePrefab, Left);
		textL.sizeDelta = new Vector2(textL.sizeDelta.x, height);
		RectTransform textR = Instantiate(EmptyLinePrefab, Right);
		textR.sizeDelta = new Vector2(textR.sizeDelta.x, height);
	}

	/// <summary>
	/// With oneDigit set, "f1" gives one decimal place, for example 3 becomes "3.0". The separator
	/// follows the current culture.
	/// </summary>
	void InstantiateFloat(string keyInfo, float floatInfo, bool oneDigit = false)
	{
		string textInfo = floatInfo.ToString();
		if (oneDigit)
		{
			textInfo = floatInfo.ToString("f1");
		}
		InstantiateText("", keyInfo, Left, inline: true);
		InstantiateText(textInfo, "", Right);
	}

	void InstantiateFloatString(string keyInfo, string floatString)
	{
		InstantiateText("", keyInfo, Left, inline: true);
		InstantiateText(floatString, "", Right);
	}

	/// <summary>
	/// Adds one row under parent. When keyInfo is set, the prefab must contain a LanguageEntry,
	/// which gets the key and is registered with LanguageController. A null textInfo and a null key
	/// give a blank row, which is used for alignment.
	/// </summary>
	void InstantiateText(string textInfo, string keyInfo, RectTransform parent, bool isBold = false, bool inline = false)
	{
		RectTransform text = Instantiate(TextPrefab, parent);
		Text textObject = text.GetComponentInChildren<Text>();
		if (isBold)
		{
			textObject.font = Bold;
		}
		else
		{
			textObject.font = Regular;
		}
		textObject.text = textInfo;
		if (!string.IsNullOrEmpty(keyInfo))
		{
			LanguageEntry textLanguage = text.GetComponentInChildren<LanguageEntry>();
			textLanguage.key = keyInfo;
			if (inline)
			{
				textLanguage.inlineString = INLINE_SPACE;
			}
			LanguageController.Instance.AddEntry(textLanguage);
		}
	}
}
