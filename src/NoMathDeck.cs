using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A deck of cards 0..count-1, each with a draw weight; cards are drawn at random by weight.
/// </summary>
public class NoMathDeck
{
	List<int> mCards = new List<int>();
	List<float> mWeights = new List<float>();

	public NoMathDeck(int inCount, float inWeight)
	{
		for(int i = 0; i < inCount; i++)
		{
			mCards.Add(i);
			mWeights.Add(inWeight);
		}
	}

	/// <summary>
	/// Draws a card, removing it from the deck when inIsRemove; -1 when the deck is empty.
	/// </summary>
	public int GetCard(bool inIsRemove)
	{
		if(mCards.Count == 0)
		{
			Debug.LogWarning("NoMathDeck: the deck is empty");
			return -1;
		}
		float total = 0f;
		for(int i = 0; i < mWeights.Count; i++)
		{
			total += mWeights[i];
		}
		float roll = Random.Range(0f, total);
		int index = mCards.Count - 1;
		for(int i = 0; i < mWeights.Count; i++)
		{
			roll -= mWeights[i];
			if(roll < 0f)
			{
				index = i;
				break;
			}
		}
		int card = mCards[index];
		if(inIsRemove)
		{
			mCards.RemoveAt(index);
			mWeights.RemoveAt(index);
		}
		return card;
	}

	/// <summary>
	/// Takes the card out of the deck; a card not in it is ignored.
	/// </summary>
	public void RemoveCard(int inCard)
	{
		int index = mCards.IndexOf(inCard);
		if(index >= 0)
		{
			mCards.RemoveAt(index);
			mWeights.RemoveAt(index);
		}
	}
}
