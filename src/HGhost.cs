using UnityEngine;

public class HGhost : MonoBehaviour {
    private const float LIFETIME_MIN = 3f;
    private const float LIFETIME_MAX = 5f;
    private Vector3 targetPos;
    private Rigidbody2D rb;
    private float speed = 5f;
    private float rotatingSpeed = 200f;

    private void Awake() {
        rb = GetComponent<Rigidbody2D>();
    }

    public void SetTarget(Vector3 _target) {
        targetPos = _target;
        transform.rotation = Quaternion.Euler(0, 0, Random.Range(0f, 180f));
        // Invoke finds SelfRemove by name, so renaming that method silently stops removal.
        Invoke("SelfRemove", Random.Range(LIFETIME_MIN, LIFETIME_MAX));
    }

    private void FixedUpdate() {
        SteerToTarget();
    }

    private void SteerToTarget() {
        // 현재 좌표에서 목표 좌표를 뺀다.
        // 그것을 정규화한다 -> 단위벡터화
        Vector2 fromTarget = (Vector2)transform.position - (Vector2)targetPos;
        fromTarget.Normalize();

        // 내 오른쪽 방향과 정규화한 벡터를 외적한다.
        // 외적의 값이 양수면 시계방향, 음수면 반시계 방향 >> 이러한 값을 계산함
        float turn = Vector3.Cross(fromTarget, transform.right).z;
        // Cross z is the sine of the angle, so turning spans -200 to 200 degrees per second, and
        // is zero when parallel.
        rb.angularVelocity = rotatingSpeed * turn;

        // 바라보고 있는 오른쪽으로 나아감
        rb.velocity = transform.right * speed;
}

    private void SelfRemove() {
        // 여기서 파괴지점!
        Destroy(gameObject, 0.1f);
    }

}
