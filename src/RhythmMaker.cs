using System;
using System.Collections.Generic;

using log4net;

using UnityEngine;

/// <summary>
/// A base class for regimented rhythm playing.
/// 
/// Based off a timer <see cref="fullValue" /> measured in cycles.
/// Values of <c>0.5</c> are therefore at the middle of a cycle.
/// </summary>
public class RhythmMaker
{
  protected double fullValue;
  protected readonly SchedulingType schedulingType;
  protected double startTime;
  public State CurrentState = State.Stopped;
  protected readonly List<RhythmEventContainer> rhythmEvents;
  protected readonly List<WarmUpEventContainer> warmUpEvents;
  protected double warmUpTime;
  protected double finalFullValue;

  public RhythmMaker(double timePerCycle, SchedulingType type)
  {
    TimePerCycle = timePerCycle;
    schedulingType = type;
    rhythmEvents = new List<RhythmEventContainer>();
    warmUpEvents = new List<WarmUpEventContainer>();
  }

  private static ILog logger = LogManager.GetLogger(typeof (RhythmMaker));

  /// <summary>
  /// The length of one cycle, in time. <see cref="TimeToValue" /> is available to easily change the value
  /// types.
  /// </summary>
  public double TimePerCycle
  {
    get;
    protected set;
  }

  /// <summary>
  /// The value (between <c>0</c> and <c>1</c>) of where this is in the cycle. 0.5 is at the middle.
  /// </summary>
  public double Value
  {
    get
    {
      return fullValue - Math.Floor(fullValue);
    }
  }

  /// <summary>
  /// Register a sound for use as a pip or other single event on the rhythm. <see cref="Sound" /> can be passed values that
  /// will make up for offsets in the AudioClip or the scheduling method. Set the constructor
  /// parameters for your preferred playback method.
  /// </summary>
  /// <param name="value">The value of <see cref="Value" /> which will play the sound</param>
  /// <param name="sound">The sound information for this registration</param>
  public virtual void RegisterSound(double value, Sound sound)
  {
    // With no scheduling the sound plays on the spot, so no prep buffer is needed ahead of it.
    var prepTime = schedulingType != SchedulingType.None ? sound.SchedulingPrepTime : 0.0f;
    // The longest lead-in needed before the first cycle sets the warm-up; a sound at value 0.1 of
    // a 2 s cycle with 1 s prep and 0.1 s lead-in needs 1.1 - 0.2 = 0.9 s.
    double soundWarmUpTime = prepTime + sound.LeadInTime - ValueToTime(value);
    if (soundWarmUpTime > warmUpTime)
    {
      warmUpTime = soundWarmUpTime;
    }

    // Events fire early enough to cover lead-in and prep, so the trigger point is pulled back in
    // value units.
    var beatStartValue = value - TimeToValue(sound.LeadInTime) - TimeToValue(prepTime);
    var aheadByValue = 0;
    // A trigger point before zero wraps into the previous cycle; aheadByValue counts the cycles it
    // wrapped. Example: value 0.1, shift 0.55 gives -0.45, so the trigger sits at 0.55 and
    // aheadByValue is 1.
    while (beatStartValue < 0.0)
    {
      beatStartValue++;
      aheadByValue++;
    }

    // Offset from the start of the triggering beat to the sound, counting the wrapped cycles; with
    // the numbers above that is 1.1 cycles.
    var beatStartOffset = ValueToTime(aheadByValue + value);
    var soundBeatStartOffset = beatStartOffset - sound.LeadInTime;
    AddRhythmEvent(beatStartValue, (passedValue, newValue, beatStartDSPTime, currentDSPTime) =>
    {
      // While stopping, a sound whose beat lands after the final value is dropped so nothing plays
      // past the stop point.
      if (CurrentState == State.Stopped || (CurrentState == State.Stopping && beatStartDSPTime + beatStartOffset > ValueToTime(finalFullValue) + startTime))
      {
        return;
      }

      var soundStartTime = beatStartDSPTime + soundBeatStartOffset;
      switch (schedulingType)
      {
        case SchedulingType.UnityScheduled:
          ScheduleSound(soundStartTime, sound);
          break;
        case SchedulingType.Delayed:
          PlaySoundDelayed(sound, soundStartTime - currentDSPTime);
          break;
        case SchedulingType.None:
        default:
          PlaySoundImmediate(sound);
          break;
      }
    });

    AddWarmUpEvent(value,
                   (startDSPTime, currentDSPTime) =>
                   {
                     // Only sounds whose trigger wrapped into an earlier cycle must be scheduled
                     // during warm-up, because the first cycle never gives them their trigger.
                     if (aheadByValue <= 0)
                     {
                       return;
                     }

                     var soundStartTime = startDSPTime + ValueToTime(value) - sound.LeadInTime;
                     switch (schedulingType)
                     {
                       case SchedulingType.UnityScheduled:
                         ScheduleSound(soundStartTime, sound);
                         break;
                       case SchedulingType.Delayed:
                         PlaySoundDelayed(sound, soundStartTime - currentDSPTime);
                         break;
                       case SchedulingType.None:
                       default:
                         PlaySoundImmediate(sound);
                         break;
                     }
                   });
  }

  /// <summary>
  /// The structure with which data can be passed to sound calls.
  /// 
  /// LeadInTime is necessary because some audio clips will have start delays that we do not want to hear for this event.
  /// 
  /// SchedulingPrepTime is a buffer that will help alleviate any scheduling delay stemming from scheduling too close to
  /// the start of the clip. This is useful for <see cref="SchedulingType.UnityScheduled" /> and
  /// <see cref="SchedulingType.Delayed" /> modes.
  /// </summary>
  public class Sound
  {
    public double LeadInTime;
    public double SchedulingPrepTime = 1.0;
    public AudioSource Source;
  }

  /// <summary>
  /// Override this method to change how sounds are scheduled.
  /// </summary>
  /// <param name="time">Scheduled time (<c>AudioSettings.dspTime</c>)</param>
  /// <param name="sound">The <see cref="Sound"/> to schedule</param>
  public virtual void ScheduleSound(double time, Sound sound)
  {
    if (sound != null)
    {
      sound.Source.PlayScheduled(time);
    }
  }

  public virtual void PlaySoundDelayed(Sound sound, double delay)
  {
    if (sound != null)
    {
      sound.Source.PlayDelayed((float)delay);
    }
  }

  public virtual void PlaySoundImmediate(Sound sound)
  {
    if (sound != null)
    {
      sound.Source.Play();
    }
  }

  /// <summary>
  /// The type of function that can be called on a given event
  /// </summary>
  /// <param name="passedValue">Last <see cref="Value" /> tested</param>
  /// <param name="newValue">New <see cref="Value"/> tested</param>
  /// <param name="beatStartDSPTime">The <c>AudioSettings.dspTime</c> timestamp of the start of the current beat</param>
  /// <param name="currentDSPTime">The <c>AudioSettings.dspTime</c> timestamp for the time, probably "now"</param>
  public delegate void RhythmEvent(double passedValue, double newValue, double beatStartDSPTime, double currentDSPTime);
  public class RhythmEventContainer
  {
    public RhythmEvent Event;
    public double Value;
  }

  /// <summary>
  /// The type of function called during <see cref="StartRhythm" />'s prep work
  /// </summary>
  /// <param name="startDSPTime">The <c>AudioSettings.dspTime</c> timestamp of the real cycle start time, after prep</param>
  /// <param name="currentDSPTime">The <c>AudioSettings.dspTime</c> timestamp for the time, probably "now"</param>
  public delegate void WarmUpEvent(double startDSPTime, double currentDSPTime);
  public class WarmUpEventContainer
  {
    public WarmUpEvent Event;
    public double Sort;
  }

  /// <summary>
  /// Patterns of <see cref="Sound" /> scheduling available
  /// </summary>
  public enum SchedulingType
  {
    /// <summary>
    /// Schedule sounds to play at the given dsp time
    /// </summary>
    UnityScheduled,

    /// <summary>
    /// Sounds are played after a delay measured from the current dsp time
    /// </summary>
    Delayed,

    /// <summary>
    /// Don't respect beat timings, play sounds immediately
    /// </summary>
    None
  }

  /// <summary>
  /// States the rhythm can be in; used to prevent end-of-rhythm events from firing or new rhythms from running
  /// </summary>
  public enum State
  {
    Normal,
    Stopping,
    Stopped
  }


  /// <summary>
  /// Begins the rhythm. This must be called to start, and also to start a new rhythm. It will not instantly start playing, first
  /// a prep period will be scheduled for clips to finish their warmup, called the WarmUpTime.
  /// </summary>
  /// <returns>The <c>AudioSettings.dspTime</c> timestamp of the cycle start time</returns>
  public virtual double StartRhythm()
  {
    CurrentState = State.Normal;
    fullValue = 0.0f;
    // Warm-up is capped at one cycle, so a sound needing more prep than that starts late.
    warmUpTime = Math.Min(warmUpTime, TimePerCycle);
    var dspTime = AudioSettings.dspTime;
    startTime = dspTime + warmUpTime;
    // Warm-up events run in ascending order of the value they were registered with.
    warmUpEvents.Sort(delegate(WarmUpEventContainer x, WarmUpEventContainer y)
    {
      return x.Sort.CompareTo(y.Sort);
    });
    foreach (var warmUpEvent in warmUpEvents)
    {
      warmUpEvent.Event(startTime, dspTime);
    }

    return startTime;
  }

  /// <summary>
  /// Schedules the rhythm to finish after the specified amount of time. If final event triggering is desired, a second
  /// cycle should begin, because events are triggered as crossings happen between calls to <see cref="UpdateRhythm" />.
  /// </summary>
  /// <param name="finalValue">The <see cref="Value" /> at which to stop the clock. Exclusive.</param>
  public virtual void StopRhythm(double finalValue)
  {
    CurrentState = State.Stopping;
    // The stop point is placed in the current cycle, or in the next one if that value has already
    // passed.
    finalFullValue = Math.Floor(fullValue) + finalValue;
    if (finalFullValue <= fullValue)
    {
      finalFullValue++; // make sure we go to the next cycle
    }
  }

  /// <summary>
  /// Update the clock and call events. Think FixedUpdate; the timer will drift otherwise.
  /// </summary>
  public virtual void UpdateRhythm()
  {
    var currentDSPTime = AudioSettings.dspTime;
    // Nothing fires during warm-up, before the first cycle starts.
    if (currentDSPTime < startTime)
    {
      return;
    }

    if (CurrentState == State.Stopped)
    {
      return;
    }

    var priorFullValue = fullValue;
    // fullValue is computed from DSP time, not summed per frame, so it does not drift.
    fullValue = (currentDSPTime - startTime) / TimePerCycle;
    if (CurrentState == State.Stopping && fullValue > finalFullValue)
    {
      CurrentState = State.Stopped;
    }

    foreach (var rhythmEvent in rhythmEvents)
    {
      double eventValue;
      // Each event's next position on the absolute timeline: in this cycle if still ahead,
      // otherwise in the next one.
      if (rhythmEvent.Value >= priorFullValue - Math.Floor(priorFullValue))
      {
        eventValue = Math.Floor(priorFullValue) + rhythmEvent.Value;
      }
      else
      {
        eventValue = Math.Floor(priorFullValue) + 1.0 + rhythmEvent.Value;
      }

      // Events past the new time wait for a later update; once stopped, events beyond the final
      // value are skipped.
      if (eventValue > fullValue || (CurrentState == State.Stopped && eventValue > finalFullValue))
      {
        continue;
      }

      // Events already passed are skipped, except an event at 0 on the very first update, which
      // would otherwise never fire.
      if (eventValue <= priorFullValue && (priorFullValue != 0.0f || eventValue != 0.0f))
      {
        continue;
      }

      // Start of the current beat in DSP time; if the event lies ahead of Value in its cycle, it
      // belonged to the previous beat.
      var beatStartTime = currentDSPTime - ValueToTime(Value);
      if (rhythmEvent.Value > Value)
      {
        // rolled over
        beatStartTime -= ValueToTime(1.0);
      }

      rhythmEvent.Event(rhythmEvent.Value, Value, beatStartTime, currentDSPTime);
    }
  }

  /// <summary>
  /// Register a function to be called when the cycle hits a specific point.
  /// </summary>
  /// <param name="value">value between <c>0</c> (inclusive) and <c>1</c> (exclusive)</param>
  /// <param name="rhythmEvent">the function to be called. Two <c>double</c> parameters will be passed: the last
  ///                        value and the new one</param>
  public virtual void AddRhythmEvent(double value, RhythmEvent rhythmEvent)
  {
    // An out-of-range value is logged and ignored rather than clamped.
    if (value >= 1.0f || value < 0.0f)
    {
      logger.ErrorFormat("value must be between 0 (inclusive) and 1 (exclusive)! Value: {0}", value);
      return;
    }

    rhythmEvents.Add(new RhythmEventContainer
    {
      Value = value,
      Event = rhythmEvent
    });
    // Events are kept sorted by value, so they fire in cycle order within one update.
    rhythmEvents.Sort(delegate(RhythmEventContainer x, RhythmEventContainer y)
    {
      return x.Value.CompareTo(y.Value);
    });
  }

  /// <summary>
  /// Register a function to be called before the the rhythm begins. Basically a hook for scheduling things ahead of the timer,
  /// since otherwise Unity won't sync them up. All events should schedule prior to the rhythm's StartTime.
  /// </summary>
  /// <param name="sort">value by which the sounds will be sorted ascending</param>
  /// <param name="warmUpEvent">the function to be called. Two <c>double</c> parameters will be passed: rhythm start
  ///                         time and the current dsp time</param>
  public virtual void AddWarmUpEvent(double sort, WarmUpEvent warmUpEvent)
  {
    warmUpEvents.Add(new WarmUpEventContainer
    {
      Sort = sort,
      Event = warmUpEvent
    });
  }

  /// <summary>
  /// This little helper will convert a <paramref name="time" /> to <see cref="Value" />.
  /// </summary>
  public double TimeToValue(double time)
  {
    return time / TimePerCycle;
  }

  /// <summary>
  /// This little helper will convert a <paramref name="value" /> to time.
  /// </summary>
  public double ValueToTime(double value)
  {
    return value * TimePerCycle;
  }
}
