using System.Collections.Generic;
using UnityEngine;

// Тип реализуемого объявления: полноэкранное, баннер, нативное
public enum AdsType
{
	/// <summary>
	/// List is declared first, so it is the default value (0).
	/// </summary>
	List,
	Full,
	Banner,
	Native
}
