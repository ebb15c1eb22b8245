using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Russian and English local.
/// </summary>
public class Interface {
	
	//-----< private members >--------------------------------------------------
	
	private static SystemLanguage defaultLanguage = SystemLanguage.English;
	
	/// <summary>
	/// Строки
	/// </summary>
	private static Dictionary<string, Dictionary<SystemLanguage, string>> strings;
	
	//-----< static members >---------------------------------------------------
	
	public static bool BannerShow = false;

	#region GUI Adaptivity
	
	/// <summary>
	/// стандартный синглетон
	/// </summary>
	private static Interface instance = null;
	
	/// <summary>
	/// Экземпляр класса
	/// </summary>
	private static Interface Instance
	{
		// Created on first size request; the sizes are fixed from the screen at that moment and
		// never recomputed.
		get
		{
			if (instance == null)
			{
				instance = new Interface();
				return instance;
			}
			else
			{
				return instance;
			}
		}
	}
	
	/// <summary>
	/// Ширина
	/// </summary>
	public float _defaultButtonSizeX;
	
	/// <summary>
	/// Ширина
	/// </summary>
	public static float defaultButtonSizeX
	{ 
		get
		{
			return Instance._defaultButtonSizeX;
		}
	}
	
	/// <summary>
	/// Высота
	/// </summary>
	public float _defaultButtonSizeY;
	
	/// <summary>
	/// Высота
	/// </summary>
	public static float defaultButtonSizeY
	{ 
		get
		{
			return Instance._defaultButtonSizeY;
		}
	}
	
	public float _bannerSizeX;
	public float _bannerSizeY;
	
	/// <summary>
	/// Ширина баннер
	/// </summary>
	public static float bannerSizeX
	{ 
		get
		{
			return Instance._bannerSizeX;
		}
	}
	
	/// <summary>
	/// Высота
	/// </summary>
	public static float bannerSizeY
	{ 
		get
		{
			return Instance._bannerSizeY;
		}
	}
	
	#endregion
	
	#region Constructors
	
	/// <summary>
	/// Initializes the <see cref="Interface"/> class.
	/// </summary>
	static Interface()
	{
		// Strings are filled before any static member is used, so GetString can be called without
		// setup.
		InitStrings();
	}
	private Interface()
	{
		// Example: on 1280x720 buttons are 90 square and the banner is 1280 wide and 112.5 high.
		float size = Mathf.Min(Screen.width, Screen.height);
		
		_defaultButtonSizeX = size/8f;
		_defaultButtonSizeY = size/8f;
		
		_bannerSizeX = Screen.width;
		// Keeps a 320:50 ratio against the shorter screen side.
		_bannerSizeY = size*50f/320f;
		
	}
	
	/// <summary>
	/// Инициализируем справочник строк
	/// </summary>
	private static void InitStrings()
	{
		strings = new Dictionary<string, Dictionary<SystemLanguage, string>>();
		
		// An empty text makes the key itself the English string.
		AddString("Play", string.Empty, SystemLanguage.English);
		AddString("Play", "Играть", SystemLanguage.Russian);
		
		AddString("Loading...", string.Empty, SystemLanguage.English);
		AddString("Loading...", "Загрузка...", SystemLanguage.Russian);

		AddString("Single player", string.Empty, SystemLanguage.English);
		AddString("Single player", "Один игрок", SystemLanguage.Russian);

		AddString("Multiplayer", string.Empty, SystemLanguage.English);
		AddString("Multiplayer", "Сетевая игра", SystemLanguage.Russian);
	}
	
	#endregion
	
	/// <summary>
	/// Добавляем строку в справочник
	/// </summary>
	/// <param name='type'>Строковый тип</param>
	/// <param name='str'>Строка на выбранужном языке</param>
	/// <param name='language'>Язык</param>
	public static void AddString(string type, string str = "", SystemLanguage language = SystemLanguage.English)
	{
		// Because empty text falls back to the key, a deliberately empty translation cannot be
		// stored.
		if(str == string.Empty)
		{
			str = type;
		}
		
		if(!strings.ContainsKey(type))
		{
			strings.Add(type, new Dictionary<SystemLanguage, string>());
		}
		// Adding the same key and language twice throws from Dictionary.Add.
		strings[type].Add(language, str);
	}
	
	/// <summary>
	/// Запрос строки
	/// </summary>
	/// <remarks>
	/// Если строка не найдена поднимает исключение
	/// </remarks>
	/// <returns>
	/// Данный атрибут содержит строку или исключение
	/// </returns>
	/// <param name='str'>Тип запрашиваемой строки</param>
	public static string GetString(string str)
	{
		return GetString(str, Application.systemLanguage);
	}
	
	/// <summary>
	/// Запрос строки
	/// </summary>
	/// <remarks>
	/// Если строка не найдена поднимает исключение
	/// </remarks>
	/// <returns>
	/// Данный атрибут содержит строку или исключение
	/// </returns>
	/// <param name='str'>Тип запрашиваемой строки</param>
	/// <param name='language'>Запрашиваемый язык</param>
	public static string GetString(string str, SystemLanguage language)
	{
		if(strings.ContainsKey(str))
		{
			if(strings[str].ContainsKey(language))
			{
				return strings[str][language];
			}
			// A known key with no entry for the language uses English; this throws if English was
			// never added for it.
			return strings[str][defaultLanguage];
		}
		
		// Any unknown key throws, so every key used by the menu must be registered in InitStrings.
		throw new Exception("String not found");
	}
}
