using UnityEngine;

/// <summary>
/// Gestures of a speaking character (CharacterBehavior_v2): sets the animator values "GesticCategory" and "Gestic".
/// A category is chosen by name (screenplay characterSettings(setGestic,...)), a gesture by number or at random.
/// </summary>
[AddComponentMenu("Normal/Character/GesticBehavior")]
public class GesticBehavior : MonoBehaviour
{
    [System.Serializable]
    public class GesticCategory
    {
        public string name;
        /// <summary> Number of gestures of the category (animator value 1..count). </summary>
        public int count = 1;
    }

    public GesticCategory[] categories;
    public int activeCategory;
    public string categoryValue = "GesticCategory";
    public string gesticValue = "Gestic";

    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary> Starts a gesture: number -1 chooses one of the active category at random; a category above 0 is chosen first. </summary>
    public void StartAni(int number, int category)
    {
        if (category > 0)
        {
            activeCategory = category;
        }
        if (number == -1)
        {
            int count = (activeCategory < categories.Length) ? categories[activeCategory].count : 1;
            number = Random.Range(1, count + 1);
        }
        animator.SetInteger(categoryValue, activeCategory);
        animator.SetInteger(gesticValue, number);
    }

    public void StopAni()
    {
        animator.SetInteger(gesticValue, 0);
    }

    /// <summary> Chooses the category of the following gestures by its name. </summary>
    public void SetCategoryManuell(string name)
    {
        for (int i = 0; i < categories.Length; i++)
        {
            if (categories[i].name == name)
            {
                activeCategory = i;
                animator.SetInteger(categoryValue, activeCategory);
                return;
            }
        }
        print("Gestik-Kategorie " + name + " gibt es nicht bei " + gameObject.name);
    }
}
