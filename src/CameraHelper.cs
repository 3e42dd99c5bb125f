/*
 * Drives the main camera as a singleton reached through Single<CameraHelper>, with per-mode
 * parameters held on GameMain.Instance. Update branches on GameMain's cameraState. The orbit,
 * follow and victory modes set the camera directly and return. The skill mode (FeatureCamera) and
 * the default chase mode (RegionUpdateTest2) each produce MovePos, and a shared tail then lerps
 * the camera toward MovePos and aims it at LookatPoint. ResetCamera loads camera settings into
 * GameMain and picks a new MovePos; calling SaveCameraPos first makes it reuse that position once.
 * SetShake arms a timed jitter that ShakeScreen applies while aiming in non-skill modes.
 */
using UnityEngine;

public class CameraHelper  {
    public static CameraHelper Instance { get { return Single<CameraHelper>.Instance; } }

    //震动和拉远
    Transform m_Boss;
    /// <summary>
    /// Realtime deadline of the current shake; shaking lasts while Time.realtimeSinceStartup is
    /// below it.
    /// </summary>
    float m_ShakeTimeup;

    /// <summary>
    /// Reading this has side effects: while a shake is active each read moves LookatPoint by
    /// m_ShakeRange, so it must be read only once per frame.
    /// </summary>
    Vector3 ShakeScreen
    { get 
        {
            float distime = m_ShakeTimeup - Time.realtimeSinceStartup;
            if (distime > 0)
            {
                // The assignment flips m_ShakeLeft and tests the new value; starting from true,
                // the first read subtracts the range and the next adds it back, so LookatPoint
                // swings between its base point and base minus range.
                if (m_ShakeLeft = !m_ShakeLeft)
                {
                    LookatPoint += m_ShakeRange;
                }
                else
                {
                    LookatPoint -= m_ShakeRange;
                }
            }
            return LookatPoint;
        }
    }
   

    /// <summary>
    /// Layer mask for the wall raycast in CameraCollisionPoint.
    /// </summary>
    public LayerMask mask = 1 << LayerMask.NameToLayer("Wall");
  
    /// <summary>
    /// Aim point set by FeatureCamera; in skill mode LookatPoint is lerped toward it.
    /// </summary>
    Vector3 RayPos =Vector3.zero;
    public Vector3 LookatPoint = Vector3.zero;
    /// <summary>
    /// Destination the camera is lerped toward each frame in skill and default modes.
    /// </summary>
    public Vector3 MovePos;
    /// <summary>
    /// Zero means nothing saved; ResetCamera uses and then clears it.
    /// </summary>
    Vector3 SavePos = Vector3.zero;

    Vector3 m_ShakeRange = Vector3.zero;
    bool m_ShakeLeft = true;
    public float SmoothTime = 0.01f;
    public Vector3 TargetOffset = Vector3.zero;
    /// <summary>
    /// A request made while a shake is still running is dropped; e.g. tm 0.5 at realtime 10 shakes
    /// until 10.5, and calls before then change nothing.
    /// </summary>
    public void SetShake(Vector3 Range, float tm)
    {
        if (m_ShakeTimeup < Time.realtimeSinceStartup)
        {             
            m_ShakeTimeup = tm + Time.realtimeSinceStartup;    
            m_ShakeRange = Range;
        }
    }
    /// <summary>
    /// A null boss leaves LookatPoint as it is, and the chase camera then falls back to the fixed
    /// m_fRuleAngle heading.
    /// </summary>
    public void SetBoss(Transform boss)
    { 
        m_Boss = boss;
        if (boss != null)
        {
            LookatPoint = new Vector3(boss.position.x,0f, boss.position.z);
        }
    }

    /// <summary>
    /// Horizontal distance, ignoring height; e.g. (0,5,0) and (3,0,4) give 5.
    /// </summary>
    private float Distance2D(Vector3 v1, Vector3 v2)
    {
        float diffX = v1.x - v2.x;
        float diffY = v1.z - v2.z;

        return Mathf.Sqrt(diffX * diffX + diffY * diffY);
    }

    /// <summary>
    /// Yaw-only heading from one point to another, with both flattened to y = 0.
    /// </summary>
    private Quaternion Direction(Vector3 from, Vector3 to)
    {
        from.y = 0;
        to.y = 0;

        return Quaternion.LookRotation(to - from);
    }

    private Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
        from.y = 0;
        to.y = 0;

        return Vector3.Lerp(from, to, t);
    }
    public void SaveCameraPos()
    {
        SavePos = Camera.main.transform.position;
    }
    /// <summary>
    /// A null setting restores built-in defaults. Only a setting with bResetCameraPos snaps the
    /// camera at once; otherwise only MovePos changes, and Update eases the camera there.
    /// </summary>
    public void ResetCamera(CSkillConfig.CCameraSetting CameraSetting)
    {
        if (CameraSetting != null)
        {
            GameMain.Instance.m_fHeight = CameraSetting.fHeight;
            GameMain.Instance.m_fDistance = CameraSetting.fDistance;
            GameMain.Instance.m_fRuleAngle = CameraSetting.fRuleAngle;
            GameMain.Instance.m_fMinDistance = CameraSetting.fMinDistance;
            GameMain.Instance.m_fMaxDistance = CameraSetting.fMaxDistance;
            GameMain.Instance.m_fCameraSpeed = CameraSetting.fCameraSpeed;
            GameMain.Instance.m_fOffsetAngle = CameraSetting.fOffsetAngle;
            GameMain.Instance.m_LookOffset = CameraSetting.LookOffset;
        }
        else
        {
            GameMain.Instance.m_fHeight = 1.3f;
            GameMain.Instance.m_fDistance = 0f;
            GameMain.Instance.m_fRuleAngle = -311.4f;
            GameMain.Instance.m_fMinDistance = 4f;
            GameMain.Instance.m_fMaxDistance = 6f;
            GameMain.Instance.m_fCameraSpeed = 50f;
            GameMain.Instance.m_fOffsetAngle = 106.73f;
            GameMain.Instance.m_LookOffset = new Vector3(0f, 0.8f , 0f);
        }

        
        
        Quaternion Direction = Quaternion.Euler(0f, GameMain.Instance.m_fRuleAngle, 0f);
        if (CameraSetting != null && CameraSetting.bResetCameraPos )
        {
            // Places the camera m_fMinDistance behind the player along the rule heading, then
            // forces its height to m_fHeight; e.g. heading 0 and distance 4 give player +
            // (0,0,-4).
            Camera.main.transform.position = Single<CFighterManager>.Instance.Player.Position + Direction * Vector3.back * GameMain.Instance.m_fMinDistance;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, GameMain.Instance.m_fHeight, Camera.main.transform.position.z);
            MovePos = Camera.main.transform.position;
            LookatPoint = Single<CFighterManager>.Instance.Player.Position;
            
        }
        else
        {
#region 改变摄像机
            // A saved position at exactly the world origin counts as nothing saved.
            if (SavePos == Vector3.zero)
            {
                MovePos = Single<CFighterManager>.Instance.Player.Position + Direction * Vector3.back * GameMain.Instance.m_fMinDistance;
                MovePos = new Vector3(MovePos.x, GameMain.Instance.m_fHeight, MovePos.z);
            }
            else
            {
                MovePos = SavePos;
            }
#endregion
        }
        // Cleared so a saved position is restored by one reset only.
        SavePos = Vector3.zero;
    }
    public void Update()
    {
        if (GameMain.Instance.cameraState == eCameraState.eCS_ActingSkill)
        {
            if (Single<CFighterManager>.Instance.Player != null)
            {
                MovePos = FeatureCamera(Single<CFighterManager>.Instance.Player);
            }
        }
        else
        {
            if (GameMain.Instance.cameraState == eCameraState.eCS_ThirdPersonal)
            {
                // Spherical coordinates: the offset lies on a sphere of radius distance; RotateX 0
                // and RotateY 0 give (distance,0,0), and RotateX 90 puts the camera straight
                // above.
                float tRotateX = Mathf.Deg2Rad * GameMain.Instance.RotateX;
                float tRotateY = Mathf.Deg2Rad * GameMain.Instance.RotateY;
                GameMain.Instance.m_LookOffset.x = GameMain.Instance.distance * Mathf.Cos(tRotateX) * Mathf.Cos(tRotateY);
                GameMain.Instance.m_LookOffset.z = GameMain.Instance.distance * Mathf.Cos(tRotateX) * Mathf.Sin(tRotateY);
                GameMain.Instance.m_LookOffset.y = GameMain.Instance.distance * Mathf.Sin(tRotateX);

                Vector3 tPosition = GameMain.Instance.lookAtPoint + GameMain.Instance.m_LookOffset + TargetOffset;
                // cameraVelocity lives on GameMain and is passed by ref so SmoothDamp keeps its
                // speed across frames.
                Camera.main.transform.position = Vector3.SmoothDamp(Camera.main.transform.position, tPosition, ref GameMain.Instance.cameraVelocity, SmoothTime);
                Camera.main.transform.LookAt(GameMain.Instance.lookAtPoint + TargetOffset);
                
                return;
            }
            if (GameMain.Instance.cameraState == eCameraState.eCS_Follow)
            {
                //将Main Camera看向目标物体

                //算出需要朝向的角度
                float tFromRotation = Camera.main.transform.eulerAngles.y;
                float tToRotation = GameMain.Instance.target.transform.eulerAngles.y;
                // LerpAngle takes the short way around, so easing from 350 to 10 passes through 0.
                float tRotation = Mathf.LerpAngle(tFromRotation, tToRotation, Time.deltaTime * GameMain.Instance.m_fSmoothSpeed);

                Quaternion tCameraRotation = Quaternion.Euler(0, tRotation, 0);
                // Rotating m_LookOffset by the eased yaw keeps the camera at a fixed offset behind
                // the target.
                Camera.main.transform.position = GameMain.Instance.target.transform.position + tCameraRotation * (GameMain.Instance.m_LookOffset);

                Camera.main.transform.LookAt(GameMain.Instance.target.transform.position);
                return;
            }
            if (GameMain.Instance.cameraState == eCameraState.eCS_Victory)
            {
                Vector3 tPosition = Single<CFighterManager>.Instance.Player.gameObject.transform.position;
                float tVictoryStartTime = Single<CSceneManager>.Instance.GetVictoryTime();
                // Seconds since victory began; the m_LookAt* and m_Camera* fields are evaluated at
                // this time to give the aim and camera offsets from the player.
                float tDeltaTime = Time.time - tVictoryStartTime;
                
                Camera.main.transform.LookAt(tPosition + new Vector3(GameMain.Instance.m_LookAtX.Evaluate(tDeltaTime),
                    GameMain.Instance.m_LookAtY.Evaluate(tDeltaTime),
                    GameMain.Instance.m_LookAtZ.Evaluate(tDeltaTime)));

                Vector3 tCameraPos = tPosition + new Vector3(GameMain.Instance.m_CameraX.Evaluate(tDeltaTime),
                    GameMain.Instance.m_CameraY.Evaluate(tDeltaTime),
                    GameMain.Instance.m_CameraZ.Evaluate(tDeltaTime));

                Camera.main.transform.position = tCameraPos;

                // Turns the player toward the camera on the ground plane.
                Single<CFighterManager>.Instance.Player.gameObject.transform.LookAt(new Vector3(tCameraPos.x,0,tCameraPos.z));
                return;
            }
        
            if (Single<CFighterManager>.Instance.Player != null && Single<CFighterManager>.Instance.Player.GetTransform != null)
            {
                MovePos = RegionUpdateTest2(Single<CFighterManager>.Instance.Player.GetTransform);
            }
        }
        // Shared tail for skill and default modes. Vector3.Lerp clamps t to 1, so with
        // m_fCameraSpeed 50 at 60 fps (t about 0.83) the camera nearly snaps to MovePos.
        if (Single<CFighterManager>.Instance.Player == null)
            return;    
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, MovePos, Time.deltaTime * GameMain.Instance.m_fCameraSpeed);
        LookatPoint = GameMain.Instance.cameraState == eCameraState.eCS_ActingSkill ? Vector3.Lerp(LookatPoint, RayPos, Time.deltaTime * GameMain.Instance.m_fCameraSpeed) : Vector3.Lerp(LookatPoint, Single<CFighterManager>.Instance.Player.Position, Time.deltaTime * GameMain.Instance.m_fCameraSpeed);
        // Reading ShakeScreen here is what applies the shake, and only outside skill mode.
        Camera.main.transform.LookAt(GameMain.Instance.cameraState == eCameraState.eCS_ActingSkill ? LookatPoint : ShakeScreen + GameMain.Instance.m_LookOffset);
    }
    /// <summary>
    /// Keeps the camera's yaw around Target within m_fOffsetAngle of the heading toward the boss,
    /// or of m_fRuleAngle when there is none, clamps its horizontal distance to [m_fMinDistance,
    /// m_fMaxDistance] and returns the point behind Target. Example: offset 30, heading 0, current
    /// yaw 50; the left edge is 80 degrees away and the right edge 20, so yaw 30 is chosen.
    /// </summary>
    public Vector3 RegionUpdateTest(Transform Target)
    {
        Quaternion targetDirection = m_Boss == null ? Quaternion.Euler(0f, GameMain.Instance.m_fRuleAngle, 0f) : Quaternion.LookRotation(m_Boss.gameObject.transform.position - Target.position);
        Quaternion leftRayDirec = Quaternion.AngleAxis(targetDirection.eulerAngles.y - GameMain.Instance.m_fOffsetAngle,Vector3.up);
        Quaternion rightRayDirec = Quaternion.AngleAxis(targetDirection.eulerAngles.y + GameMain.Instance.m_fOffsetAngle,Vector3.up);
        Quaternion currentLookRotation = Direction(Camera.main.transform.position, Target.position);
        if (Quaternion.Angle(currentLookRotation, targetDirection) > GameMain.Instance.m_fOffsetAngle)
        {
            currentLookRotation = Quaternion.Angle(currentLookRotation, leftRayDirec) < Quaternion.Angle(currentLookRotation, rightRayDirec) ? leftRayDirec : rightRayDirec;
        }

        float distance = Distance2D(Camera.main.transform.position, Target.position);

        if (distance < GameMain.Instance.m_fMinDistance)
        {
            distance = GameMain.Instance.m_fMinDistance;
        }
        if (distance > GameMain.Instance.m_fMaxDistance)
        {
            distance = GameMain.Instance.m_fMaxDistance;
        }
        Vector3 TargetPoint = Target.position + currentLookRotation * Vector3.back * distance;
        return TargetPoint;
    }

/// <summary>
    /// 摄像机方位改变
    /// </summary>
    private void CameraCollisionPoint(float curdistance,Vector3 direction)
    {

        GameMain.Instance.distance = curdistance;
        
            RaycastHit[] raycasthit = Physics.RaycastAll(LookatPoint + new Vector3(0,0.2f,0), direction, curdistance, mask);

            if (raycasthit.Length > 0)
            {
                RaycastHit hit = raycasthit[0];

                for (int i = 0; i < raycasthit.Length; i++)
                {
                    if (raycasthit[i].distance < hit.distance)
                    {
                        hit = raycasthit[i];
                    }
                }
                GameMain.Instance.distance = Vector3.Distance(hit.point, LookatPoint);
                if (GameMain.Instance.distance > curdistance)
                {
                    GameMain.Instance.distance = curdistance;
                }
            }

        Debug.DrawRay(Camera.main.transform.position, LookatPoint - Camera.main.transform.position, Color.red);
    }

    /// <summary>
    /// 动态赛车视角
    /// </summary>
    public Vector3 RegionUpdateTest2(Transform Target)
    {

        if (Vector3.Distance(Target.position, LookatPoint) > GameMain.Instance.m_fDistance)
        {
            LookatPoint = Vector3.Lerp(LookatPoint, Target.position, Time.deltaTime * GameMain.Instance.m_fCameraSpeed);
        }

        Quaternion targetDirection = m_Boss == null ? Quaternion.Euler(0f, GameMain.Instance.m_fRuleAngle, 0f) : Quaternion.LookRotation(m_Boss.gameObject.transform.position - LookatPoint);
        Quaternion leftRayDirec = Quaternion.AngleAxis(targetDirection.eulerAngles.y - GameMain.Instance.m_fOffsetAngle, Vector3.up);
        Quaternion rightRayDirec = Quaternion.AngleAxis(targetDirection.eulerAngles.y + GameMain.Instance.m_fOffsetAngle, Vector3.up);
        Quaternion currentLookRotation = Direction(Camera.main.transform.position, LookatPoint);
        if (Quaternion.Angle(currentLookRotation, targetDirection) > GameMain.Instance.m_fOffsetAngle)
        {
            currentLookRotation = Quaternion.Angle(currentLookRotation, leftRayDirec) < Quaternion.Angle(currentLookRotation, rightRayDirec) ? leftRayDirec : rightRayDirec;
        }

        float distance = Distance2D(Camera.main.transform.position,LookatPoint);

        if (distance < GameMain.Instance.m_fMinDistance)
        {
            distance = GameMain.Instance.m_fMinDistance;
        }
        if (distance > GameMain.Instance.m_fMaxDistance)
        {
            distance = GameMain.Instance.m_fMaxDistance;
        }
        Vector3 TargetPoint = LookatPoint + currentLookRotation * Vector3.back * distance;
        CameraCollisionPoint(distance,currentLookRotation * Vector3.back);
        // Uses the wall-shortened distance written by CameraCollisionPoint.
        TargetPoint = LookatPoint + currentLookRotation * Vector3.back * GameMain.Instance.distance;
        TargetPoint = new Vector3(TargetPoint.x,GameMain.Instance.m_fHeight,TargetPoint.z);
        return TargetPoint;
    }
    /// <summary>
    /// 技能镜头
    /// </summary>
    public Vector3 FeatureCamera(CFighter player)
    {

        Quaternion RayDirec = Quaternion.Euler(GameMain.Instance.ErlaAngle);

        RayPos = new Vector3(player.gameObject.transform.position.x, player.Chest.position.y + 0.3f, player.gameObject.transform.position.z);
        Vector3 temCamPos = RayPos + RayDirec * Vector3.back * GameMain.Instance.DISTANCE_DEAFULT;
        #region 限制高度
        // Floor at half of m_fHeight; e.g. 1.3 gives at least 0.65.
        if (temCamPos.y <= GameMain.Instance.m_fHeight * 0.5f) temCamPos = new Vector3(temCamPos.x,GameMain.Instance.m_fHeight * 0.5f, temCamPos.z);
        #endregion
        return temCamPos;
    }
}
