using UnityEngine;

namespace PerCharacterEffects
{
	/// <summary>
	/// Per-character view of a string's original layout and colour plus the current transform and
	/// colour changes applied to it; Reset returns the current values to the originals.
	/// </summary>
	public interface CharacterTransformInformation
	{
		/// <summary>
		/// The character managed by this CharacterEffect instance.
		/// </summary>
		char character { get; }
		
		/// <summary>
		/// The character's index in a string.
		/// </summary>
		int index { get; }
		
		/// <summary>
		/// The center of the character's vertices.
		/// </summary>
		Vector3 originalCenter { get; }
		
		/// <summary>
		/// The original color values for the character.
		/// </summary>
		Color originalColor {get;}
		
		/// <summary>
		/// The character's horizontal position in the containing text as a normalized value.
		/// </summary>
		float originalHorizontalPositionNormalized { get; }
		
		/// <summary>
		/// The current position translation values for the character.
		/// </summary>
		Vector3 translation { get; set; }
		
		/// <summary>
		/// The rotation values for the character.
		/// </summary>
		Vector3 rotation { get; set; }
		
		/// <summary>
		/// The current scaling values for the character.
		/// </summary>
		Vector3 scaling { get; set; }
		
		/// <summary>
		/// The current color values for the character.
		/// </summary>
		Color colorAndAlpha { get; set; }
		
		/// <summary>
		/// The current alpha value.
		/// </summary>
		float alphaOnly { get; set; }
		
		/// <summary>
		/// The current color values.
		/// </summary>
		Color colorOnly { get; set; }

		/// <summary>
		/// Reset the character to all the original values.
		/// </summary>
		void Reset();
	}
}
