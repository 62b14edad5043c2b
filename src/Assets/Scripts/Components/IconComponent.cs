/*
 * Loads a sprite from iconPath on the first read and keeps it for later reads. It logs an error
 * when the path is empty or no sprite is found.
 */
using UnityEngine;

public class IconComponent : IComponent
{
	private Sprite sprite;

	public string iconPath = string.Empty;

	public Sprite Sprite
	{
		get
		{
			// A failed lookup leaves sprite null, so every later read tries the lookup again and
			// logs again.
			if (sprite == null)
			{
                if (!string.IsNullOrEmpty(iconPath))
                {
                    sprite = ReferenceGetter.GetReference<Sprite>(iconPath, false);
                    if (sprite == null)
                    {
                        Debug.LogError("Could not find a sprite located at: " + iconPath);
                    }
                }
                else
                {
                    Debug.LogError("iconName can't be an empty string. Aborting fetching Icon");
                }
			}
			return sprite;
		}
	}
}
