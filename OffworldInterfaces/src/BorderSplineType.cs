/*
 * Separates local-team border splines from opponent ones; NUM_TYPES gives the count.
 */
using UnityEngine;


enum BorderSplineType {
    LOCAL_TEAM = 0,
    OPPONENT_TEAM,
    NUM_TYPES
}
