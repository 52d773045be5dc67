/*
 * Shows a shot's target distance and shot count in two labels, and passes replay and delete click
 * handlers to serialized button listeners, which can be shown or hidden together.
 */
using UnityEngine;


public class SkillsAssessmentTargetInfoView : MonoBehaviour {

    [SerializeField]
    UILabel _targetDistanceLine = null;

    [SerializeField]
    UILabel _shotNumberLine = null;

    [SerializeField]
    UIEventListener _replayButton = null;

    [SerializeField]
    UIEventListener _deleteButton = null;

    /// <summary>
    /// Write-only: assigning replaces any earlier onClick handler on the replay button rather than
    /// adding another.
    /// </summary>
    public UIEventListener.VoidDelegate OnReplayButtonClick { 
        set {
            _replayButton.onClick = value;
        }
    }

    public UIEventListener.VoidDelegate OnDeleteButtonClick {
        set {
            _deleteButton.onClick = value;
        } 
    }

    public void ShowButtons( bool show ) {
        _replayButton.gameObject.SetActive(show);
        _deleteButton.gameObject.SetActive(show);
    }

    public void UpdateInfo( int targetDistance, int shotNumber, int maxShots ) {
        _targetDistanceLine.text = string.Format("TARGET DISTANCE: {0} YDS", targetDistance );
        // For example, shotNumber 3 and maxShots 10 give "SHOT 3 OF 10".
        _shotNumberLine.text = string.Format("SHOT {0} OF {1}", shotNumber, maxShots );
    }
}
