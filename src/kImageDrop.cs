/*
 * Captures an image of the scene and builds a JSON-shaped state string describing an exercise,
 * then passes both to k.valdatroBookJsonInspector and calls k.service.SendMsgToValdatroBook.
 * OnScreenshotModeEnabled stores the ImageDropType from its first parameter, copies quiz data for
 * the Quiz type, and calls Shot. Shot starts DoScreenShot for Screenshot and DoExerciseShot for
 * every other type. DoScreenShot reads the whole screen, switching to full screen first when
 * needed; DoExerciseShot renders the current camera into an off-screen texture. The fields type,
 * stateData and the quiz fields are shared between these steps, so OnScreenshotModeEnabled has to
 * set them before a coroutine reads them.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using LitJson;
using UnityScript.Lang;
using System.Collections;
using Boo.Lang;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/ImageDrop")]
public class kImageDrop : kAsset
{
	/// <summary>
	/// Multiplier on the default window size for DoExerciseShot's render texture; with 2, each side
	/// is twice kConstants.DEFAULT_WINDOW_WIDTH or HEIGHT.
	/// </summary>
	public int supersize;
	/// <summary>
	/// Chooses the capture path in Shot and the payload shape in SendPNG and
	/// CreateExerciseStateData; only the constructor and OnScreenshotModeEnabled assign it.
	/// </summary>
	ImageDropType type;
	/// <summary>
	/// Last state string built by CreateExerciseStateData or CreateBoardGameStateData; SendPNG
	/// sends it for every type except Screenshot.
	/// </summary>
	string stateData;
	/// <summary>
	/// Filled once in Awake, so WindowQuiz objects created later are not searched.
	/// </summary>
	WindowQuiz[] windowQuiz;
	/// <summary>
	/// The three quiz fields are copied in OnScreenshotModeEnabled and read only by the Quiz branch
	/// of CreateExerciseStateData.
	/// </summary>
	string quizQuestion;
	string[] quizAnswers;
	int[] quizCorrectAnswer;
	/// <summary>
	/// True only while DoScreenShot has the view switched to full screen; IsTakingScreenshot
	/// reports it.
	/// </summary>
	bool switchToFullScreen;
	
	public kImageDrop()
	{
		supersize = 1;
		type = ImageDropType.Screenshot;
		stateData = string.Empty;
		windowQuiz = new WindowQuiz[0];
		quizCorrectAnswer = new int[0];
	}
	
	public override void Awake()
	{
		// FindObjectsOfType returns only active objects, so inactive WindowQuiz instances are
		// missing from the list.
		windowQuiz = (WindowQuiz[]) UnityEngine.Object.FindObjectsOfType(typeof(WindowQuiz));
	}
	
	void Shot()
	{
		if (type != ImageDropType.Screenshot)
			StartCoroutine_Auto(DoExerciseShot());
		else
			StartCoroutine_Auto(DoScreenShot());
	}
	
	public virtual IEnumerator DoScreenShot()
	{
		// The full-screen switch happens only when the view is not already full screen and time is
		// running; otherwise the screen is read as it stands.
		bool performShot = !kGlobals.fullScreen;
		
		if (performShot)
			performShot = Time.timeScale > 0;
		
		switchToFullScreen = performShot;
		
		if (switchToFullScreen)
		{
			// Waiting for the end of frame lets the current frame finish before the view is
			// changed.
			yield return new WaitForEndOfFrame();
			k.control.SetFullScreen(true);
			k.menuButtonBar.HideImmediate();
			// WaitForSeconds counts scaled time, so this one-second wait depends on the timeScale
			// > 0 check above to end; the extra end-of-frame wait makes ReadPixels read a finished
			// frame.
			yield return new WaitForSeconds(1);
			yield return new WaitForEndOfFrame();
		}
		
		// The texture matches the screen size and is read from the screen buffer; the final true
		// in ReadPixels recalculates mipmaps.
		Texture2D sshot = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, true);
		sshot.ReadPixels(new Rect(0, 0, sshot.width, sshot.height), 0, 0, true);
		int i = 0;
		int j = 0;
		Color c = new Color();
		
		// Forces alpha to 1 on every pixel so the PNG is opaque; a 1920 by 1080 screen means
		// 2,073,600 GetPixel and SetPixel pairs.
		while (i < Screen.width)
		{
			j = 0;
			
			while (j < Screen.height)
			{
				c = sshot.GetPixel(i, j);
				c.a = 1f;
				sshot.SetPixel(i, j, c);
				j = j + 1;
			}
			
			i = i + 1;
		}
		
		// Apply commits the SetPixel changes before the texture is encoded.
		sshot.Apply();
		
		// Restores the normal view and clears the flag, so IsTakingScreenshot turns false before
		// the image is sent.
		if (switchToFullScreen)
		{
			k.control.SetFullScreen(false);
			k.menuButtonBar.Show();
			switchToFullScreen = false;
		}
		
		// SendPNG reads the texture, so it has to run before Destroy.
		SendPNG(sshot);
		UnityEngine.Object.Destroy(sshot);
		k.textManager.SetOriginalColors(type);
		k.events.DoScreenshotTaken();
	}
	
	public virtual IEnumerator DoExerciseShot()
	{
		// State data is built here and again after the render; the second result overwrites the
		// first, and because the Hint and Info branches pick at random the two can differ, so only
		// the later one is sent.
		if (type != ImageDropType.Screenshot)
			CreateExerciseStateData();
		
		yield return new WaitForEndOfFrame();
		// Size is the default window times supersize, with a 24-bit depth buffer and 8
		// anti-aliasing samples.
		RenderTexture renderTexture = new RenderTexture((int) (kConstants.DEFAULT_WINDOW_WIDTH * supersize), (int) (kConstants.DEFAULT_WINDOW_HEIGHT * supersize), 24, RenderTextureFormat.ARGB32);
		renderTexture.antiAliasing = 8;
		// The current camera is disabled and rendered by hand into the texture; setting
		// RenderTexture.active makes ReadPixels read from that texture instead of the screen.
		Camera cam = (Camera) k.cameraManager.GetCurrentCamera().gameObject.GetComponent(typeof(Camera));
		// RGB24 without mipmaps, so the exercise image carries no alpha channel.
		Texture2D sshot = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
		cam.enabled = false;
		cam.targetTexture = renderTexture;
		RenderTexture.active = renderTexture;
		cam.Render();
		sshot.ReadPixels(new Rect(0f, 0f, renderTexture.width, renderTexture.height), 0, 0);
		sshot.Apply();
		
		if (type != ImageDropType.Screenshot)
			CreateExerciseStateData();
		
		SendPNG(sshot);
		// Puts the camera back on screen output; ResetAspect makes it take its aspect from the
		// screen again after rendering into a texture of another shape.
		cam.enabled = true;
		cam.targetTexture = null;
		RenderTexture.active = null;
		cam.ResetAspect();
		UnityEngine.Object.Destroy(renderTexture);
		UnityEngine.Object.Destroy(sshot);
		k.textManager.SetOriginalColors(type);
		k.events.DoExerciseShotTaken();
	}
	
	/// <summary>
	/// Encodes the texture to PNG. Screenshot sends the Base64 image with the current button text.
	/// Other types send an image only for Text and Quiz, an exercise type name, and stateData
	/// passed through SwapBrackets and then EncodeBase64.
	/// </summary>
	void SendPNG(Texture2D sshot)
	{
		byte[] bytes = sshot.EncodeToPNG();
		
		if (type == ImageDropType.Screenshot)
			k.valdatroBookJsonInspector.AddImageDropFunction(System.Convert.ToBase64String(bytes), k.controlButtons.GetCurrentButton().text);
		else
		{
			string image = null;
			string exerciseType = null;
			
			// Hint and Info leave image null, so their payload has no picture.
			switch(type)
			{
				case ImageDropType.Text:
				case ImageDropType.Quiz:
					image = System.Convert.ToBase64String(bytes);
				break;
			}
			
			// Maps each type to the exercise name the receiver expects; a type not listed leaves
			// exerciseType null.
			switch(type)
			{
				case ImageDropType.Text:
					exerciseType = "matching";
				break;
				
				case ImageDropType.Hint:
					exerciseType = "pair";
				break;
				
				case ImageDropType.Quiz:
					exerciseType = "quiz";
				break;
				
				case ImageDropType.Info:
					exerciseType = "completion";
				break;
			}
			
			k.valdatroBookJsonInspector.AddExerciseDropFunction(image, exerciseType, kConverter.EncodeBase64(kConverter.SwapBrackets(stateData)), string.Empty);
		}
		
		k.service.SendMsgToValdatroBook();
	}
	
	/// <summary>
	/// Reports only the full-screen phase of DoScreenShot; DoExerciseShot never sets the flag.
	/// </summary>
	public virtual bool IsTakingScreenshot()
	{
		return switchToFullScreen;
	}
	
	/// <summary>
	/// Sends board-game data without an image and with "boardgame" as the last argument; unlike
	/// SendPNG, the state string is Base64-encoded without SwapBrackets.
	/// </summary>
	public virtual void SendBoardGameDatas()
	{
		k.valdatroBookJsonInspector.AddExerciseDropFunction(string.Empty, string.Empty, kConverter.EncodeBase64(CreateBoardGameStateData()), "boardgame");
		k.service.SendMsgToValdatroBook();
	}
	
	/// <summary>
	/// True when at least one label is active, not fixed, more opaque than the fade threshold, and
	/// positioned inside 0..1 on both axes. Unlike the Text branch of CreateExerciseStateData, it
	/// does not check GetStoredVisible.
	/// </summary>
	public virtual bool HasTextForExercise()
	{
		bool result = false;
		
		foreach (kText2D text in k.textManager.text2Ds)
		{
			// The label's transform position is treated as a viewport coordinate, 0..1 on each
			// axis.
			Vector3 desviewportpos = text.GetGUITextComponent().transform.position;
		
			if (!text.gameObject.activeInHierarchy || text.@fixed || text.GetGUITextComponent().material.color.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD || desviewportpos.x < 0 || desviewportpos.x > 1 || desviewportpos.y < 0 || desviewportpos.y > 1)
				continue;
			
			result = true;
		}
		
		return result;
	}
	
	/// <summary>
	/// Builds stateData by string concatenation as one JSON object for the current type. Text,
	/// Hint, Quiz and Info each have a branch; any other type leaves stateData unchanged. Text
	/// values pass through ReplaceQuoteMarks before they are embedded.
	/// </summary>
	void CreateExerciseStateData()
	{
		int i = default(int);
		int j = default(int);
		int id = default(int);
		// The pair and name limits are used only by the Hint branch.
		int maxPairs = 3;
		int maxNames = 5;
		JsonData jdata = null;
		int answerid = 0;
		// Text answers are collected here, starting with a comma, and joined after the answer
		// count once that count is known.
		string endpart = ",";
		string str = "{";
		
		//
		// WITH TEXT EXERCISE
		//
		if (type == ImageDropType.Text)
		{
			str += "\"exercise_title\":\"" + kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) + "\",";
			str += "\"exercise_button\":\"" + kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().text) + "\",";
			str += "\"question_text\":\"";
			
			// The question comes from the first external/exercise entry with type "Text" and a
			// question; if none matches, question_text stays empty.
			if (kData.language.service != null && kJson.JsonContainsKey(kData.language.service, "external/exercise"))
			{
				jdata = kData.language.service["external"]["exercise"];
			
				for (i = 0; i < jdata.Count; i++)
				{
					if (!kJson.JsonContainsKey(jdata[i], "type") || !kJson.JsonContainsKey(jdata[i], "question") || !kUtils.StringsEqual(kJson.JsonToString(jdata[i]["type"]), "Text"))
						continue;
					
					str += kConverter.ReplaceQuoteMarks(kJson.JsonToString(jdata[i]["question"]));
					break;
				}
			}
			
			str += "\",\"num_of_answers\":";
			
			foreach (kText2D text in k.textManager.text2Ds)
			{
				Vector3 desviewportpos = text.GetGUITextComponent().transform.position;
			
				if (!text.GetStoredVisible() || !text.gameObject.activeInHierarchy || text.@fixed || text.GetGUITextComponent().material.color.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD || desviewportpos.x < 0 || desviewportpos.x > 1 || desviewportpos.y < 0 || desviewportpos.y > 1)
					continue;
				
				Vector2 viewportpos = new Vector2(0, 0);
				
				// Rescales x around the centre by the screen aspect over the default window
				// aspect, the shape DoExerciseShot renders. For a ratio of 1.5, x = 0.8 becomes
				// 0.5 + 0.3 × 1.5 = 0.95.
				desviewportpos.x = 0.5f + (desviewportpos.x - 0.5f) * ((Screen.width * 1f / (Screen.height * 1f)) / (kConstants.DEFAULT_WINDOW_WIDTH / kConstants.DEFAULT_WINDOW_HEIGHT));
				viewportpos.x = desviewportpos.x;
				viewportpos.y = desviewportpos.y;
				
				// The pin start is the viewport position of the last active line attached to this
				// label; with no such line it equals the label position, giving a zero-length pin.
				foreach (kLine line in text.lines)
				{
					if (!line || line.@base.@object != text.gameObject || !line.gameObject.activeInHierarchy)
						continue;
					
					viewportpos.x = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToViewportPoint(line.transform.position).x;
					viewportpos.y = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToViewportPoint(line.transform.position).y;
				}
				
				// Labels pushed outside 0..1 by the rescaling are dropped.
				if (desviewportpos.x < 0 || desviewportpos.x > 1)
					continue;
				
				endpart += "\"answer_" + answerid + "\":{";
				endpart += "\"text\":\"" + kConverter.ReplaceQuoteMarks(text.GetRawText()) + "\",";
				// The y values are flipped with 1 − y, and pinx2/piny2 are offsets from the start
				// to the label. Start (0.2, 0.3) and label (0.5, 0.6) give pinx1 0.2, piny1 0.7,
				// pinx2 0.3, piny2 −0.3.
				endpart += "\"pinx1\":" + viewportpos.x + ",";
				endpart += "\"piny1\":" + (1-viewportpos.y) + ",";
				endpart += "\"pinx2\":" + (desviewportpos.x - viewportpos.x) + ",";
				endpart += "\"piny2\":" + (1-desviewportpos.y - (1-viewportpos.y));
				endpart += "},";
				
				answerid++;
			}
			
			// Remove last comma
			if (answerid > 0)
				endpart = endpart.Remove(endpart.Length - 1);
			
			endpart += "}";
			stateData = str + answerid + endpart;
		}
		
		//
		// WITH HINT EXERCISE
		//
		else if (type == ImageDropType.Hint)
		{
			str += "\"exercise_title\":\"" + kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) + "\",";
			str += "\"exercise_button\":\"" + kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().rawText) + "\",";
			str += "\"question_text\":\"";
			
			if (kData.language.service != null && kJson.JsonContainsKey(kData.language.service, "external/exercise"))
			{
				jdata = kData.language.service["external"]["exercise"];
			
				for (i = 0; i < jdata.Count; i++)
				{
					if (!kJson.JsonContainsKey(jdata[i], "type") || !kJson.JsonContainsKey(jdata[i], "question") || !kUtils.StringsEqual(kJson.JsonToString(jdata[i]["type"]), "Hint"))
						continue;
					
					str += kConverter.ReplaceQuoteMarks(kJson.JsonToString(jdata[i]["question"]));
					break;
				}
			}
			
			str += "\",";
			
			string[] hints = new string[0];
			string[] names = new string[0];
			string[] removenames = new string[0];
			int a = 0;
			
			// Visible labels with a hint fill the parallel hints and names arrays; visible labels
			// without one become distractor names.
			foreach (kText2D name in k.textManager.text2Ds)
			{
				if (!name.GetStoredVisible())
					continue;
				
				if (name.HasHint())
				{
					hints = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string),  hints,  new string[] { name.hint});
					names = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string),  names,  new string[] { name.GetRawText()});
					continue;
				}
				
				removenames = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string),  removenames,  new string[] { name.GetRawText()});
			}
			
			// For two equal names, one pair is removed: the earlier one if the later pair's hint
			// is the one currently shown by k.textHint, otherwise the later one. For names [A, B,
			// A] with the shown hint at index 2, index 0 goes and [B, A] remains.
			for (a = names.Length - 1; a > 0; a--)
			{
				for (j = a - 1; j >= 0; j--)
				{
					if(!kUtils.StringsEqual(names[a], names[j]))
						continue;
					
					if (kUtils.StringsEqual(hints[a], ((kHint)k.textHint).GetHint().rawText))
					{
						names  = kUtils.RemoveItemFromArrayAtIndex(names,  j);
						hints  = kUtils.RemoveItemFromArrayAtIndex(hints,  j);
					} else {
						names  = kUtils.RemoveItemFromArrayAtIndex(names,  a);
						hints  = kUtils.RemoveItemFromArrayAtIndex(hints,  a);
					}
					
					break;
				}
			}
			
			// Drops hint-less labels whose text equals a kept hinted name, down to index 0.
			for (a = removenames.Length - 1; a >= 0; a--)
			{
				for (j = names.Length - 1; j >= 0; j--)
				{
					if (kUtils.StringsEqual(removenames[a],  names[j]))
					{
						removenames  = kUtils.RemoveItemFromArrayAtIndex(removenames,  a);
						break;
					}
				}
			}
			
			a = 0;
			
			// Trims pairs at random down to maxPairs (3), but never removes the last pair with the
			// currently shown hint.
			while (hints.Length > maxPairs)
			{
				a = UnityEngine.Random.Range(0, hints.Length);
				
				// IndexOf equal to LastIndexOf means this hint occurs only once in the array.
				if (kUtils.StringsEqual(hints[a], ((kHint)k.textHint).GetHint().rawText) && System.Array.IndexOf(hints, hints[a]) == System.Array.LastIndexOf(hints, hints[a]))
					continue;
				
				hints = kUtils.RemoveItemFromArrayAtIndex(hints, a);
				names = kUtils.RemoveItemFromArrayAtIndex(names, a);
			}
			
			// Distractor names are capped at maxNames - maxPairs = 2, so at most 5 answers end up on
			// the name side.
			while (removenames.Length > (maxNames - maxPairs))
			{
				a = UnityEngine.Random.Range(0, removenames.Length);
				removenames = kUtils.RemoveItemFromArrayAtIndex(removenames, a);
			}
			
			// Each pair adds two answers; 3 pairs and 2 distractors give 8.
			str += "\"num_of_answers\":" + ((hints.Length * 2) + removenames.Length) + ",";
			
			// Hints take indices 0..n−1 in group 1 and link to their name at n+a; names take
			// n..2n−1 in group 2 and link back to a; distractors start at 2n with no link. With n
			// = 3, hint 1 links "4" and answer 4 links "1".
			for (a = 0; a < hints.Length; a++)
			{
				str += "\"answer_" + a + "\":{";
				str += "\"text\":\"" + kConverter.ReplaceQuoteMarks(hints[a]).Replace("\n", " ").Replace("  ", " ") + "\",";
				str += "\"group\":1,";
				str += "\"link\":\"" + (hints.Length + a) + "\"";
				str += "},";
			}
			
			for (a = 0; a < names.Length; a++)
			{
				str += "\"answer_" + (hints.Length + a)  + "\":{";
				str += "\"text\":\"" + kConverter.ReplaceQuoteMarks(names[a]) + "\",";
				str += "\"group\":2,";
				str += "\"link\":\"" + a + "\"";
				str += "},";
			}
			
			for (a = 0; a < removenames.Length; a++)
			{
				str += "\"answer_" + (2 * hints.Length + a)  + "\":{";
				str += "\"text\":\"" + kConverter.ReplaceQuoteMarks(removenames[a]) + "\",";
				str += "\"group\":2";
				str += "},";
			}
			
			// Remove last comma
			str = str.Remove(str.Length - 1);
			str += "}";
			
			stateData = str;
		}
		
		//
		// WITH QUIZ EXERCISE
		//
		else if (type == ImageDropType.Quiz)
		{
			// Uses the quiz fields copied in OnScreenshotModeEnabled; only the first entry of
			// quizCorrectAnswer is written.
			str += "\"exercise_title\":\"" + kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) + "\",";
			str += "\"exercise_button\":\"" + kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().rawText) + "\",";
			str += "\"question_text\":\"" + kConverter.ReplaceQuoteMarks(quizQuestion) + "\",";
			str += "\"num_of_answers\":" + quizAnswers.Length + ",";
			
			for (i = 0; i < quizAnswers.Length; i++)
				str += "\"answer_" + i + "\":{\"text\":\"" + kConverter.ReplaceQuoteMarks(quizAnswers[i]) + "\"},";
			
			str += "\"correct_answer\":" + quizCorrectAnswer[0];
			str += "}";
			stateData = str;
		}
		
		//
		// WITH COMPLETION EXERCISE
		//
		else if (type == ImageDropType.Info)
		{
			// Builds a fill-in text from the info page's selected text, in which short bold runs
			// become numbered #ANSWER_n# blanks.
			str += "\"exercise_title\":\"" + kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) + "\",";
			str += "\"exercise_button\":\"" + kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().rawText) + "\",";
			str += "\"question_text\":\"";
			
			if (kData.language.service != null && kJson.JsonContainsKey(kData.language.service, "external/exercise"))
			{
				jdata = kData.language.service["external"]["exercise"];
			
				for (i = 0; i < jdata.Count; i++)
				{
					if (!kJson.JsonContainsKey(jdata[i], "type") || !kJson.JsonContainsKey(jdata[i], "question") || !kUtils.StringsEqual(kJson.JsonToString(jdata[i]["type"]), "Info"))
						continue;
					
					str += kConverter.ReplaceQuoteMarks(kJson.JsonToString(jdata[i]["question"]));
					break;
				}
			}
			
			str += "\",";
			
			string[] answers = new string[0];
			string completionText = string.Empty;
			string[] delimiters = new string[] { " ", ".", ",", "?", "!", ":", ";", "\"", "„", "”" };
			// "<b>"[0] is the character '<', so Split cuts at every '<'. A piece that followed an
			// opening bold tag starts with "b>", and one that followed a closing tag starts with
			// "/b>". The inner split also cuts at '<' and finds none left.
			string[] parts = k.infoPage.GetSelectedText().Replace("<i>", string.Empty).Replace("</i>", string.Empty).Split("<b>"[0]);

			for (i = 0; i < parts.Length; i++)
			{
				string[] textparts = parts[i].Split("</b>"[0]);
				
				for (j = 0; j < textparts.Length; j++)
				{
					string result = string.Empty;
					
					// Leading delimiters of a bold piece (not in the first part) go before the
					// blank, and trailing ones (not in the last part) go into end, after it.
					// "b>Paris," yields answer "Paris" and text "#ANSWER_0#,".
					if (textparts[j].IndexOf("b>") == 0)
					{
						string end = string.Empty;
					
						while (i > 0 && textparts[j].Length > 2 && kUtils.IsStringInArray(string.Empty + textparts[j][2], delimiters, false))
						{
							completionText += string.Empty + textparts[j][2];
							textparts[j] = textparts[j].Substring(0, 2) + textparts[j].Substring(3, textparts[j].Length - 3);
						}

						while (i < parts.Length - 1 && kUtils.IsStringInArray(string.Empty + textparts[j][textparts[j].Length - 1], delimiters, false))
						{
							end += string.Empty + textparts[j][textparts[j].Length - 1];
							textparts[j] = textparts[j].Substring(0, textparts[j].Length - 1);
						}

						result = textparts[j].Replace("/b>", string.Empty).Replace("b>", string.Empty);
						
						// Only a non-empty bold run within EXERCISE_INFOPAGE_BOLD_CHARACTER_LIMIT
						// becomes a blank; longer runs stay as plain text. Right-to-left text pads
						// the placeholder with spaces.
						if (!kUtils.StringEmpty(result) && result.Length <= kConstants.EXERCISE_INFOPAGE_BOLD_CHARACTER_LIMIT)
						{
							if (k.data.IsRightToLeft())
								completionText += " #ANSWER_" + answers.Length + "# ";
							else
								completionText += "#ANSWER_" + answers.Length + "#";

							answers = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), answers,  new string[] { result});
						}
						else
							completionText += result;

						completionText += end;
					}
					else
					{
						result = textparts[j].Replace("/b>", string.Empty).Replace("b>", string.Empty);
						completionText += result;
					}
				}
			}

			// Collapses runs of spaces: "a  b" becomes "a[][]b", then "a[]b", then "a b".
			completionText = completionText.Replace(" ", "[]").Replace("][", string.Empty).Replace("[]", " ");
			int[] duplicates = new int[0];
			int count = 0;
			int newid = 0;
			int a = 0;
			id = 0;
			bool skipped = true;
			int[] dupitems = new int[0];
			
			// Neighbouring blanks whose gap is at most 7 characters with no '.' between them are
			// grouped; duplicates lists each group's indices, with −1 between groups. Blanks 0 and
			// 1 close together and blank 2 far away give [0, 1, −1].
			for (i = 1; i < answers.Length; i++)
			{
				int result = (completionText.IndexOf("#ANSWER_" + i + "#") - completionText.IndexOf("#ANSWER_" + (i - 1) + "#")) - ("#ANSWER_" + (i - 1) + "#").Length;
				
				if (result <= 7)
				{
					if (completionText.Substring(completionText.IndexOf("#ANSWER_" + (i - 1) + "#"), ("#ANSWER_" + (i - 1) + "#").Length + result).IndexOf(".") == -1)
					{
						if (skipped)
						{
							skipped = false;
							duplicates = (int[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), duplicates,  new int[] {i-1});
						}
						
						duplicates = (int[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), duplicates,  new int[] {i});
					} else {
						skipped = true;
						duplicates = (int[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), duplicates,  new int[] {-1});
					}
				} else {
					skipped = true;
					duplicates = (int[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), duplicates,  new int[] {-1});
				}
			}
			
			count = answers.Length;
			dupitems = new int[0];
			
			// Walking backwards collects each group in descending order, so removing the higher
			// index first keeps the lower indices in answers valid. At each −1, one random member
			// stays a blank and the others get their answer text put back.
			for (a = duplicates.Length - 1; a >= 0; a--)
			{
				if (duplicates[a] != -1)
				{
					dupitems = (int[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), dupitems,  new int[] {duplicates[a]});
					continue;
				}
				
				id = UnityEngine.Random.Range(0, dupitems.Length);
				
				for (i = 0; i < dupitems.Length; i++)
				{
					if (i == id)
						continue;

					completionText = completionText.Replace("#ANSWER_" + dupitems[i] + "#", answers[dupitems[i]]);
					answers = kUtils.RemoveItemFromArrayAtIndex(answers, dupitems[i]);
				}

				dupitems = new int[0];
			}
			
			// Handles the group at the start of duplicates, which has no −1 before it. From [1, 0]
			// with id 0, blank 1 stays and answer 0 is written back into the text.
			id = UnityEngine.Random.Range(0, dupitems.Length);
			
			for (i = 0; i < dupitems.Length; i++)
			{
				if (i == id)
					continue;

				completionText = completionText.Replace("#ANSWER_" + dupitems[i] + "#", answers[dupitems[i]]);
				answers = kUtils.RemoveItemFromArrayAtIndex(answers, dupitems[i]);
			}

			// Renumbers the remaining placeholders in order, using the original count: #ANSWER_1#
			// and #ANSWER_2# become 0 and 1, matching the order kept in answers.
			for (i = 0; i < count; i++)
			{
				if (completionText.IndexOf("#ANSWER_" + i + "#") <= -1)
					continue;
				
				completionText = completionText.Replace("#ANSWER_" + i + "#", "#ANSWER_" + newid + "#");
				newid++;
			}
			
			str += "\"completion_text\":\"" + kConverter.ReplaceQuoteMarks(completionText.Trim()) + "\",";
			// A comma follows the count only when answers come after it, and the last answer gets
			// no trailing comma.
			str += "\"num_of_answers\":" + answers.Length + (answers.Length > 0 ? "," : string.Empty);
			
			for (i = 0; i < answers.Length; i++)
				str += "\"answer_" + i + "\":{\"text\":\"" + kConverter.ReplaceQuoteMarks(answers[i]) + "\"" + (i != answers.Length - 1 ? "}," : "}");
			
			str += "}";
			stateData = str;
		}
	}
	
	/// <summary>
	/// Builds a board-game object holding up to two exercises, hint pairs and quiz questions,
	/// stores it in stateData and returns it.
	/// </summary>
	string CreateBoardGameStateData()
	{
		int i = default(int);
		int j = default(int);
		string quizPart = null;
		string hintPart = null;
		string[] hints = new string[0];
		string[] names = new string[0];
		
		//
		// HINT EXERCISE PART
		//
		foreach (kText2D text in k.textManager.text2Ds)
		{
			// Only visible labels with hints are collected; distractor names play no part here.
			if (!text.GetStoredVisible() || !text.HasHint())
				continue;
			
			hints = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string),  hints,  new string[] { text.hint});
			names = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string),  names,  new string[] { text.GetRawText()});
		}
		
		// Unlike the Hint branch, the later duplicate is always removed: [A, B, A] becomes [A, B].
		for (i = names.Length - 1; i > 0; i--)
		{
			for (j = i - 1; j >= 0; j--)
			{
				if (!kUtils.StringsEqual(names[i], names[j]))
					continue;
				
				names = kUtils.RemoveItemFromArrayAtIndex(names, i);
				hints = kUtils.RemoveItemFromArrayAtIndex(hints, i);
				break;
			}
		}
		
		// The pair block appears only once the hint count reaches BOARD_GAME_REQUIRED_HINT_NUMBER;
		// names and hints have equal length, so num_of_answers is twice the pair count.
		if (hints.Length >= kConstants.BOARD_GAME_REQUIRED_HINT_NUMBER)
		{
			// If we want to pass more exercises, we should count this number as a base value and put this into the main statement
			hintPart += ",\"exercise_0\":{";
			hintPart += "\"exercise_type\":\"pair\",";
			hintPart += "\"question_text\":\"\",";
			hintPart += "\"num_of_answers\":" + (hints.Length + names.Length) + ",";
			
			for (i = 0; i < hints.Length; i++)
			{
				hintPart += "\"answer_" + i  + "\":{";
				hintPart += "\"text\":\"" + kConverter.ReplaceQuoteMarks(hints[i]) + "\",";
				hintPart += "\"group\":1,";
				hintPart += "\"link\":\"" + (hints.Length + i) + "\"";
				hintPart += "},";
			}
			
			for (i = 0; i < names.Length; i++)
			{
				hintPart += "\"answer_" + (hints.Length + i)  + "\":{";
				hintPart += "\"text\":\"" + kConverter.ReplaceQuoteMarks(names[i]) + "\",";
				hintPart += "\"group\":2,";
				hintPart += "\"link\":\"" + i + "\"";
				hintPart += "},";
			}
			
			// Remove last comma
			hintPart = hintPart.Remove(hintPart.Length - 1);
			hintPart += "}";
		}
		
		//
		// QUIZ PART
		//
		QuizItem[] items = new QuizItem[0];
		
		// Items come from the last WindowQuiz that has board-game items; earlier matches are
		// overwritten.
		for (i = 0; i < windowQuiz.Length; i++)
		{
			if (windowQuiz[i] && windowQuiz[i].GetBoardGameQuizItems().Length > 0)
				items = windowQuiz[i].GetBoardGameQuizItems();
		}
		
		if (items != null && items.Length > 0)
		{
			// If we want to pass more exercises, we should count this number as a base value and put this into the main statement
			if (hints.Length >= kConstants.BOARD_GAME_REQUIRED_HINT_NUMBER)
				quizPart += ",\"exercise_1\":{";
			else
				quizPart += ",\"exercise_0\":{";
			
			quizPart += "\"exercise_type\":\"quiz\",";
			quizPart += "\"num_of_questions\":" + items.Length + ",";
			
			// Each answer ends with a comma that correct_answer then follows, so no trailing comma
			// has to be removed; questions are separated by commas except after the last.
			for (j = 0; j < items.Length; j++)
			{
				quizPart += "\"question_" + j + "\":{";
				quizPart += "\"question_text\":\"" + kConverter.ReplaceQuoteMarks(items[j].question) + "\",";
				quizPart += "\"num_of_answers\":" + items[j].answers.Length + ",";
				
				for (i = 0; i < items[j].answers.Length; i++)
					quizPart += "\"answer_" + i + "\":{\"text\":\"" + kConverter.ReplaceQuoteMarks(items[j].answers[i]) + "\"},";
				
				quizPart += "\"correct_answer\":" + items[j].correctAnswer;
				quizPart += "}" + (j < items.Length - 1 ? "," : string.Empty);
			}

			quizPart += "}";
		}
		
		// The exercise count must match the blocks in hintPart and quizPart. A null string
		// concatenates as empty, so a missing block adds nothing.
		stateData = "{\"num_of_exercises\":" + ((hints.Length < kConstants.BOARD_GAME_REQUIRED_HINT_NUMBER ? 0 : 1) + (items.Length > 0 ? 1 : 0));
		stateData += hintPart + quizPart + "}";
		// Logs the result with newlines flattened.
		Debug.Log(stateData.Replace("\n", " "));
		return stateData;
	}
	
	/// <summary>
	/// The first parameter is cast to ImageDropType. For Quiz, the question data comes from the
	/// last WindowQuiz with answers. The virtual joystick is turned off before the capture and back
	/// on in OnScreenshotModeDisabled.
	/// </summary>
	public override void OnScreenshotModeEnabled(object[] @params)
	{
		int i = default(int);
		type = (ImageDropType) @params[0];
		
		if (type == ImageDropType.Quiz)
		{
			for (i = 0; i < windowQuiz.Length; i++)
			{
				if (!windowQuiz[i] || windowQuiz[i].GetAnswersCount() <= 0)
					continue;
				
				quizQuestion = windowQuiz[i].GetRawQuestion();
				quizAnswers = windowQuiz[i].GetRawAnswers();
				quizCorrectAnswer = windowQuiz[i].GetCorrectAnswers();
			}
		}
		
		if (k.virtualJoystick.IsAttached())
			k.virtualJoystick.SetActive(false);
		
		Shot();
	}
	
	public override void OnScreenshotModeDisabled()
	{
		if (k.virtualJoystick.IsAttached())
			k.virtualJoystick.SetActive(true);
	}
	
	public override void Main()
	{
	}
}
