/*
 * Holds one immutable record of a step run within an operation on a unit: the unit id, the
 * operation and step command types, the start and result times, and the result.
 */
using System;
using Lantedor.UnitAssistant.Interface.Model;

namespace Lantedor.UnitAssistant.Interface.Persistence
{
    public class OperationStep
    {
        public OperationStep(Guid unitId, CommandType operation, CommandType step, DateTime startTime, DateTime resultTime, CommandResult result)
        {
            UnitId = unitId;
            Operation = operation;
            Step = step;
            ResultTime = resultTime;
            Result = result;
            StartTime = startTime;
        }
        
        public Guid UnitId { get; }
            
        public CommandType Operation { get; }

        public CommandType Step { get; }
        public DateTime StartTime { get; }

        public DateTime ResultTime { get; }

        public CommandResult Result { get; }
    }
}
