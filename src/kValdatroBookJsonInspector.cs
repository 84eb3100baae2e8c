/*
 * Collects drop entries as JSON objects, each with a "function" name and its fields, in one array;
 * GetMessage wraps the array as {"functions": [...]} and Clear replaces it with a new empty one.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Collects the drop functions sent to the hosting page as one JSON message.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/ValdatroBookJsonInspector")]
public class kValdatroBookJsonInspector : kAsset
{
	private JsonData functions = NewList();

	private static JsonData NewList()
	{
		JsonData list = new JsonData();
		// Typed as an array up front, so a message with no entries still holds an empty JSON
		// array.
		list.SetJsonType(JsonType.Array);
		return list;
	}

	public virtual void AddImageDropFunction(string image, string title)
	{
		JsonData function = new JsonData();
		function["function"] = "imageDrop";
		function["image"] = image;
		function["title"] = title;
		functions.Add(function);
	}

	public virtual void AddExerciseDropFunction(string image, string exerciseType, string stateData, string gameType)
	{
		JsonData function = new JsonData();
		function["function"] = "exerciseDrop";
		function["image"] = image;
		function["exercise_type"] = exerciseType;
		function["state_data"] = stateData;
		function["game_type"] = gameType;
		functions.Add(function);
	}

	public virtual string GetMessage()
	{
		JsonData message = new JsonData();
		message["functions"] = functions;
		return message.ToJson();
	}

	public virtual void Clear()
	{
		functions = NewList();
	}
}
