using UnityEngine;

public class CombatUI : MonoBehaviour
{
    public static CombatUI instance;

    public ProgressBar combatPlayerHealthBar;
    public ProgressBar playerAttackBar;

    private PlayerStats _playerStats;

    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("More than one instance of " + name + " found");
        }

        else instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Canvas>().enabled = false;

        _playerStats = FindObjectOfType<PlayerStats>();
    }

    // Update is called once per frame
    void Update()
    {
        combatPlayerHealthBar.current = _playerStats.currentHealth;
    }
}
