using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
namespace Assets.SimpleAndroidNotifications
{
	/// <summary>
	/// Параметры уведомления
	/// </summary>
	public class NotificationParams
	{
		/// <summary>
		/// ID уведомления
		/// </summary>
		public int Id;

		/// <summary>
		/// Задержка с запуском уведомления
		/// </summary>
		public System.TimeSpan Delay;

		/// <summary>
		/// Заголовок уведомления
		/// </summary>
		public string Title;

		/// <summary>
		/// Текст уведомления
		/// </summary>
		public string Message;

		/// <summary>
		/// Ticker
		/// </summary>
		public string Ticker;

		/// <summary>
		/// Иконка 
		/// </summary>
		public NotificationIcon SmallIcon;
		
		/// <summary>
		/// Цвет иконки
		/// </summary>
		public Color SmallIconColor;

		/// <summary>
		/// Большая иконка
		/// </summary>
		public string LargeIcon;

		/// <summary>
		/// Звук
		/// </summary>
		public bool Sound = true;

		/// <summary>
		/// Вибрация
		/// </summary>
		public bool Vibrate = true;

		/// <summary>
		/// Индикация светодиодом
		/// </summary>
		public bool Light = true;
	}
}
