/*
 * Uses reflection on Deck's public properties to collect those tagged with an attribute, either
 * keyed by PileType or by property name. Values are returned as object, so callers get a Pile or a
 * List<Pile> and must cast. Null properties are left out.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

public static class DeckExtension
{
    /// <summary>
    /// Returns a dictionary with objects from class Deck that have the specific attribute PileTypeAttribute
    /// </summary>
    public static Dictionary<TypePile.PileType, object> GetPropertiesByPileTypeAttribute(this Deck deck)
    {
        var result = new Dictionary<TypePile.PileType, object>();
        var properties = typeof(Deck).GetProperties();

        for (int i = 0; i < properties.Length; i++)
        {
            var attributes = properties[i].GetCustomAttributes(typeof(PileTypeAttribute), false);

            if (attributes.Length > 0)
            {
                object value = properties[i].GetValue(deck, null);

                if (value != null)
                {
                    // Only the first matching attribute is read; two properties tagged with the
                    // same PileType would make Add throw on the duplicate key.
                    result.Add(((PileTypeAttribute)attributes[0]).pileType, value);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Works for any attribute type; keys are property names, e.g. "draw" or "columnsBoard".
    /// </summary>
    public static Dictionary<string, object> GetPropertiesByAttribute(this Deck deck, Type type)
    {
        var result = new Dictionary<string, object>();
        var properties = typeof(Deck).GetProperties();

        for (int i = 0; i < properties.Length; i++)
        {
            var attributes = properties[i].GetCustomAttributes(type, false);

            if (attributes.Length > 0)
            {
                object value = properties[i].GetValue(deck, null);

                if (value != null)
                {
                    result.Add(properties[i].Name, value);
                }
            }
        }

        return result;
    }
}
