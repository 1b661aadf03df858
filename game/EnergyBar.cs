using UnityEngine;

public class EnergyBar : CaltaTix.Legion.LegionBehaviour
{
    float _additionalSecondsEnergy = 0;
    float _dataUpdatedTime;

    private void Awake()
    {
        _dataUpdatedTime = Time.time;
        // Paired with the unsubscribe in OnDestroy.
        CoreModel.DataUpdated += OnDataUpdated;
    }

    private void OnDataUpdated()
    {
        _additionalSecondsEnergy = 0f;
        _dataUpdatedTime = Time.time;
    }

    private void OnEnable()
    {
        // Update stops while disabled, so the count catches up to the time since the last data
        // update rather than undercount the gap.
        _additionalSecondsEnergy = Time.time - _dataUpdatedTime;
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
