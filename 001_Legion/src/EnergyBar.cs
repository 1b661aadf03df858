using UnityEngine;

public class EnergyBar : CaltaTix.Legion.LegionBehaviour
{
    float _additionalSecondsEnergy = 0;

    private void Awake()
    {
        // Paired with the unsubscribe in OnDestroy.
        CoreModel.DataUpdated += OnDataUpdated;
    }

    private void OnDataUpdated()
    {
        _additionalSecondsEnergy = 0f;
    }

    private void OnEnable()
    {
        // Update stops while disabled, so restart the count rather than undercount the gap.
        _additionalSecondsEnergy = 0f;
    }

    private void OnDestroy()
    {
        CoreModel.DataUpdated -= OnDataUpdated;
    }

    private void Update()
    {
        _additionalSecondsEnergy += Time.deltaTime;
    }

    public float GetAdditionalEnergy()
    {
        return _additionalSecondsEnergy;
    }
}
