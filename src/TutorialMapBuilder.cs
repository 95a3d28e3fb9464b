using UnityEngine;

/// <summary>
/// Builds the track of the tutorial run (and of the test run) from Run.Instance.sections, as the
/// cup run's builder does.
/// </summary>
public class TutorialMapBuilder : CupMapBuilder
{
}
