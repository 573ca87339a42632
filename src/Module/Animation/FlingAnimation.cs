/*
 * Flies this object from StartTransform's local position to a random resting point near
 * _idleVector3, holds it there for IdleTime, then drops it to local y 200 and destroys it. Start
 * fixes the speeds and accelerations so that each phase ends on its target, and Update adds up
 * elapsed time to pick the phase.
 */
using UnityEngine;

namespace Module.Animation
{
    public class FlingAnimation : MonoBehaviour
    {
        public float FlingTime;
        public float IdleTime;
        public float DropTime;
        public Transform StartTransform;
        public Vector3 _idleVector3;
        private float _flingDeltaSpeedY;
        private float _flingSpeedX;
        private float _flingSpeedY;
        private float _dropDeltaSpeedY;
        private float _dropSpeedY;
        private float _amountTime;

        private void Start()
        {
            // The resting point is up to 65 units off in x and 15 in y, so each copy lands
            // somewhere slightly different.
            Vector3 idleCurrentVector3 = new Vector3(Random.Range(_idleVector3.x - 65, _idleVector3.x + 65),
                Random.Range(_idleVector3.y - 15, _idleVector3.y + 15), 0);
            transform.parent = StartTransform.parent;
            transform.localPosition = StartTransform.localPosition;
            _flingSpeedX = (idleCurrentVector3.x - transform.localPosition.x) / FlingTime;
            // The deceleration is chosen so that after FlingTime the object is exactly dy higher,
            // and the 1000 term changes only the arc. Example: dy 100 and FlingTime 1 give -800
            // and a start speed of -300, so the object dips first, then rises to +100.
            _flingDeltaSpeedY = (idleCurrentVector3.y - transform.localPosition.y) * 2 / FlingTime / FlingTime - 1000;
            _flingSpeedY = (idleCurrentVector3.y - transform.localPosition.y) / FlingTime +
                           _flingDeltaSpeedY * FlingTime * 0.5f;
            _dropDeltaSpeedY =       (200 - idleCurrentVector3.y) * 2 / DropTime / DropTime;
        }

        private void Update()
        {
            _amountTime += Time.deltaTime;
            if (_amountTime < FlingTime)
            {
                _flingSpeedY -= Time.deltaTime * _flingDeltaSpeedY;
                transform.localPosition += new Vector3(_flingSpeedX, _flingSpeedY, 0) * Time.deltaTime;
            }
            else if (_amountTime >= FlingTime + IdleTime && _amountTime < FlingTime + IdleTime + DropTime)
            {
                // Accelerates from rest to cover 200 minus the resting y within DropTime.
                _dropSpeedY += Time.deltaTime * _dropDeltaSpeedY;
                transform.localPosition += new Vector3(0, _dropSpeedY, 0) * Time.deltaTime;
            }
            else if (_amountTime >= FlingTime + IdleTime + DropTime)
            {
                Destroy(gameObject);
            }
        }
    }
}
