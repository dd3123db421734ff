/*
 * Holds one recipe's data, set in the Inspector, and answers whether a set of objects satisfies
 * it. The data is the score reward, display values, cooldown and the required ingredient prefabs.
 * Every check compares GameObject names against the names in the ingredients array, so spawned
 * copies must carry their prefab's name. CanBeCompleted asks only whether every required
 * ingredient is present. The object overload of IsMealComplete also rejects anything that is not
 * in the recipe.
 */
using System.Collections.Generic;
using UnityEngine;

public class Meal : MonoBehaviour
{
    [SerializeField]

    private Texture2D scoreTexture;

    public Texture2D ScoreTexture
    {
        get
        {
            return this.scoreTexture;
        }
    }

    [SerializeField]

    private int scoreReward;

    public int ScoreReward
    {
        get
        {
            return this.scoreReward;
        }
    }

    [SerializeField]

    private GameObject[] ingredients;

    public GameObject[] Ingredients
    {
        get
        {
            return this.ingredients;
        }
    }

    [SerializeField]

    private string displayName;

    public string DisplayName
    {
        get
        {
            return this.displayName;
        }
    }

    [SerializeField]

    private Color mealColor;
    
    public Color MealColor
    {
        get
        {
            return this.mealColor;
        }
    }

    [SerializeField]

    private float cooldownTime;

    public float CooldownTime
    {
        get
        {
            return this.cooldownTime;
        }
    }

    /// <summary>
    /// Counts array entries, so an ingredient listed twice counts twice.
    /// </summary>
    public int IngredientCount
    {
        get
        {
            return this.ingredients.Length;
        }
    }

    /// <summary>
    /// Linear search that returns the first matching position, or -1 when no ingredient has that
    /// name.
    /// </summary>
    public int GetIngredientIndex(string ingredientName)
    {
        for (int i = 0; i < this.ingredients.Length; i++)
        {
            if (this.ingredients[i].name == ingredientName)
            {
                return i;
            }
        }

        return -1;
    }

    public bool IsPartOfMeal(string ingredientName)
    {
        for (int i = 0; i < this.ingredients.Length; i++)
        {
            if (this.ingredients[i].name == ingredientName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The break makes each required ingredient count at most once, so surplus bowl items never
    /// raise the count and the &gt;= test acts as equality. Example: recipe {Cheese, Meat} with
    /// bowl {Cheese, Cheese}: Cheese matches (1), Meat does not, and 1 &lt; 2 gives false. An empty
    /// recipe returns true.
    /// </summary>
    public bool CanBeCompleted(Collider2D[] bowlObjects)
    {
        int fulfilledCount = 0;
        for (int i = 0; i < this.ingredients.Length; i++)
        {
            for (int j = 0; j < bowlObjects.Length; j++)
            {
                if (this.ingredients[i].name == bowlObjects[j].name)
                {
                    fulfilledCount++;
                    break;
                }
            }
        }

        return fulfilledCount >= ingredients.Length;
    }

    /// <summary>
    /// Same counting as the collider overload, applied to a list of objects.
    /// </summary>
    public bool CanBeCompleted(List<GameObject> ingredientObjects)
    {
        int fulfilledCount = 0;
        for (int i = 0; i < this.ingredients.Length; i++)
        {
            for (int j = 0; j < ingredientObjects.Count; j++)
            {
                if (this.ingredients[i].name == ingredientObjects[j].name)
                {
                    fulfilledCount++;
                    break;
                }
            }
        }

        return fulfilledCount >= ingredients.Length;
    }

    /// <summary>
    /// Ingredient names must be unique, since Dictionary.Add throws on a repeated key. Returns
    /// false at the first object that is not in the recipe; repeated copies of a recipe ingredient
    /// are allowed. Example: recipe {Cheese, Meat} with list {Cheese, Meat, Cheese} gives true,
    /// while {Cheese, Meat, Bread} gives false.
    /// </summary>
    public bool IsMealComplete(List<GameObject> ingredientObjects)
    {
        Dictionary<string, bool> ingredientCheck = new Dictionary<string, bool>();
        for (int i = 0; i < this.ingredients.Length; i++)
        {
            ingredientCheck.Add(this.ingredients[i].name, false);
        }

        for (int i = 0; i < ingredientObjects.Count; i++)
        {
            if (IsPartOfMeal(ingredientObjects[i].name) == true)
            {
                ingredientCheck[ingredientObjects[i].name] = true;
            }
            else
            {
                return false;
            }
        }

        for (int i = 0; i < ingredients.Length; i++)
        {
            if (ingredientCheck[ingredients[i].name] == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Presence-only check: extra names in the list are ignored, unlike in the object overload.
    /// </summary>
    public bool IsMealComplete(List<string> names)
    {
        for (int i = 0; i < ingredients.Length; i++)
        {
            if (!names.Contains(ingredients[i].name))
            {
                return false;
            }
        }

        return true;
    }
}
