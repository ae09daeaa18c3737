/*
 * Evaluates a cubic Bezier curve through four 2D control points. P1 and P4 are the endpoints, and
 * P2 and P3 shape the curve between them.
 */
using UnityEngine;

public class Bezier {
    public Vector2 P1 { get; set; }
    public Vector2 P2 { get; set; }
    public Vector2 P3 { get; set; }
    public Vector2 P4 { get; set; }
    public bool IsValid { get { return true; } }
    public Vector2 GetPosition(float t) {
        // 引数の値が正規化されていない場合を吸収する
        if (t <= 0.0f) {
            return new Vector2(P1.x, P1.y);
        } else if (t >= 1.0f) {
            return new Vector2(P4.x, P4.y);
        }

        float p1x = P1.x;
        float p2x = P2.x;
        float p3x = P3.x;
        float p4x = P4.x;
        float p1y = P1.y;
        float p2y = P2.y;
        float p3y = P3.y;
        float p4y = P4.y;

        float x = 1.0f - t;

        // Bernstein weights: at t = 0.5 (so x = 0.5) the weights for P1 to P4 are 1/8, 3/8, 3/8
        // and 1/8.
        float tx = t * t * t * p4x + 3 * t * t * x * p3x + 3 * t * x * x * p2x + x * x * x * p1x;
        float ty = t * t * t * p4y + 3 * t * t * x * p3y + 3 * t * x * x * p2y + x * x * x * p1y;

        return new Vector2(tx, ty);
    }
}
