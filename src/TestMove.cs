/*
 * Each physics step reads input axes, caps the vector at length one and sets the Rigidbody
 * velocity directly. Zero input stops the body. Move applies the same capping to a given
 * direction, but scales by frame time and logs the velocity.
 */
using UnityEngine;

public class TestMove : MonoBehaviour
{
    const float moveSpeed = 15f;

    Rigidbody rb;
    Vector3 SetVec = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Move(Vector2 direction = default)
    {
        SetVec.Set(direction.x, 0, direction.y);
        if (SetVec.magnitude != 0)
        {
            // A diagonal input of (1, 1) has a length of about 1.41 and is normalized to length 1,
            // so diagonal movement is no faster.
            if (SetVec.magnitude > 1)
            {
                SetVec = SetVec.normalized;
            }
            Vector3 MoveVec = SetVec * moveSpeed * Time.deltaTime;

            rb.velocity = MoveVec;

            Debug.Log("rb.velocity == " + rb.velocity);
        }
        else
        {
            Debug.Log("rb.velocity Zero == " + rb.velocity);
            rb.velocity = Vector3.zero;
        }

    }

    private void FixedUpdate()
    {
        UpdateMovements();
    }

    protected virtual void UpdateMovements()
    {
        Vector3 inputVelocity = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));

        if (Application.isMobilePlatform)
        {
            inputVelocity = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        }

        if (inputVelocity.magnitude != 0)
        {
            if (inputVelocity.magnitude > 1)
            {
                inputVelocity = inputVelocity.normalized;
            }
            // At full input the length is 1, so the speed is 15 × 0.1 = 1.5 units per second.
            Vector3 MoveVec = inputVelocity * moveSpeed * 0.1f;

            rb.velocity = MoveVec;
        }
        else
        {
            rb.velocity = Vector3.zero;
        }

    }
}
